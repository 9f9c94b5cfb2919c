/*
 * Runs the project-vendor general ledger. Initialize sets vendor mode, general query mode and the
 * queryType parameter, runs the base initialization and loads the data. The query button opens
 * MtypeVendorAccountQueryAction. On Ok it replaces PageParams with a clone of the query form's
 * parameters, reapplies the on-screen query type, refreshes the controls and reloads. The detail
 * button opens MtypeVendorDetailAction in the MDI area with a clone of the current parameters, the
 * query type and the display mode.
 */
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Proxy = IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeVendorAccountAction : MtypeAccountParentAction<MtypeVendorAccountForm, Proxy.MtypeVendorAccountServiceProxy>
    {

        /// <summary>
        /// 设置动作的初始值以及构造相关服务。
        /// </summary>
        public override void Initialize()
        {
            this.MtypeMode = MtypeBaiscType.BasicVendor;
            this.QueryMode = AccountType.AtGeneral;
            // queryType is set before base.Initialize and LoadData so both see it.
            this.PageParams["queryType"] = QueryType.QtMtype;

            base.Initialize();

            this.LoadData();
        }
        protected override void SetReportTitle(CMReportAction  action)
        {
            base.SetReportTitle(action);
            // The title joins the trimmed query-type and view-type texts, such as "项目供应商[A]总账--B"
            // for texts "A" and "B".
            action.CMReportName =string.Format("项目供应商[{0}]总账--{1}", this.edtQueryType.Text.Trim(), this.edtViewType.Text.Trim());
        }
        internal void BtnQuery_Click(object sender, System.EventArgs e)
        {
            //查询条件
            var queryCondtion = new MtypeVendorAccountQueryAction();
            queryCondtion.Form.PageParams["queryType"] = this.edtQueryType.Value;
            queryCondtion.Form.ShowModal();

            queryCondtion.Form.Ok += (sender1, e1) =>
            {
                //重新绑定界面值
                this.PageParams = queryCondtion.Form.PageParams.Clone();
                // Setting queryType again after the clone lets the query type on screen override
                // whatever the query form held.
                this.PageParams["queryType"] = this.edtQueryType.Value;

                //刷新界面值
                this.RefreshControlsValue();
                //刷新数据
                this.LoadData();
            };
        }

        internal void BtnAccountDetail_Click(object sender, System.EventArgs e)
        {
            MtypeVendorDetailAction mtypeVendorDetailAction = new MtypeVendorDetailAction();
            // The detail window receives a clone of the current parameters plus the on-screen
            // query type and the view-type text as DisplayMode.
            mtypeVendorDetailAction.Form.PageParams = PageParams.Clone();
            mtypeVendorDetailAction.Form.PageParams["queryType"] = this.edtQueryType.Value;
            mtypeVendorDetailAction.Form.PageParams["DisplayMode"] = this.edtViewType.Text;

            mtypeVendorDetailAction.ExecuteMDI();
        }



        internal void BtnRefreshClick(object sender, System.EventArgs e)
        {
            this.LoadData();
        }

        public MtypeVendorAccountAction(MtypeVendorAccountForm form)
            : base(form)
        {
        }

        public MtypeVendorAccountAction()
        {
        }
        protected override MtypeVendorAccountForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeVendorAccountForm>(@"FAManage/Report/AssReport/MtypeReport/MtypeVendorAccount.gaml");
        }

    }
}
