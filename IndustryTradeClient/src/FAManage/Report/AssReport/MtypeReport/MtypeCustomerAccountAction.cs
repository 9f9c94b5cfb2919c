/*
 * Runs the project-customer general ledger page. Initialize fixes the basic type to customer, the
 * ledger to general and queryType to the Mtype query before the base setup, then loads data. The
 * query button opens a condition dialog whose params replace this page's on Ok. The detail button
 * opens the matching detail ledger with the current params plus the chosen query and view types.
 */
using System.ComponentModel;
using System.Windows.Controls;

using Grasp.IndustryTrade.Controls.CMControls;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeClient.FAManage.Common;
using IndustryTradeClient.FAManage.Report.AssReport.MtypeReport;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    //客户总账
    public class MtypeCustomerAccountAction : MtypeAccountParentAction<MtypeCustomerAccountForm, MtypeCustomerAccountServiceProxy>
    {
        public override void Initialize()
        {
            // These are set ahead of base.Initialize and LoadData, so both run with the customer
            // and general-ledger settings.
            MtypeMode = MtypeBaiscType.BasicCustomer;
            QueryMode = AccountType.AtGeneral;
            PageParams["queryType"] = QueryType.QtMtype;

            base.Initialize();
            LoadData();
        }

        /// <summary>
        /// 设置报表标题栏
        /// </summary>
        /// <param name="action"></param>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // For example 项目客户[query type]总账--[view type], both texts trimmed.
            action.CMReportName = string.Format("项目客户[{0}]总账--{1}",
                    edtQueryType.Text.Trim(), edtViewType.Text.Trim());
        }

        internal void BtnQuery_Click(object sender, System.EventArgs e)
        {
            MtypeCustomerAccountQueryAction queryCondtion = new MtypeCustomerAccountQueryAction();
            // The dialog starts from this page's current query type.
            queryCondtion.Form.PageParams["queryType"] = edtQueryType.Value;
            queryCondtion.Form.ShowModal();
            queryCondtion.Form.Ok += new System.EventHandler<System.ComponentModel.CancelEventArgs>((sender1, e1) =>
            {
                this.PageParams = queryCondtion.Form.PageParams.Clone();
                // queryType is reapplied from edtQueryType after the params are replaced, so the
                // page keeps its own selection whatever the dialog held; the controls are
                // refreshed before the reload.
                this.PageParams["queryType"] = edtQueryType.Value;
                this.RefreshControlsValue();
                this.LoadData();
            });
        }

        internal void BtnAccountDetail_Click(object sender, System.EventArgs e)
        {
            MtypeCustomerDetailAction action = new MtypeCustomerDetailAction();
            action.Form.PageParams = base.PageParams.Clone();
            action.Form.PageParams["queryType"] = edtQueryType.Value;
            // DisplayMode carries the view type text, the same label used in the title's second
            // part.
            action.Form.PageParams["DisplayMode"] = edtViewType.Text;
            action.ExecuteMDI();
        }

        internal void BtnRefreshClick(object sender, System.EventArgs e)
        {
            LoadData();
        }

        public MtypeCustomerAccountAction(MtypeCustomerAccountForm form)
            : base(form)
        {
        }

        public MtypeCustomerAccountAction()
        {
        }

        protected override MtypeCustomerAccountForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeCustomerAccountForm>
                ("FAManage/Report/AssReport/MtypeReport/MtypeCustomerAccount.gaml");
        }
    }
}
