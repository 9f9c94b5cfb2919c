/*
 * Runs the department three-column detail ledger. Initialize fills the account-mode dropdown and
 * adds the zero-display columns before base initialization. It then colours the unaccounted and
 * accounted markers and loads the department and account selectors from PageParams, with their
 * full names resolved later on the dispatcher. The grid's detail columns and the report title both
 * follow the mode text chosen in ddeMode.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;

using Proxy = IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// 部门三栏明细账动作
    /// </summary>
    public class DepartmentThreeColDetailAction : AssReportParenAction<DepartmentThreeColDetailForm, Proxy.DepartmentThreeColDetailServiceProxy>
    {

        /// <summary>
        /// 设置动作的初始值以及构造相关服务。
        /// </summary>
        public override void Initialize()
        {
            //初始化科目方式
            this.InitialAccountMode(this.Form.ddeMode);

            // Both the account-mode setup and the zero-display columns come before
            // base.Initialize.
            this.AddDisplayZeroClumns();

            base.Initialize();

            //期初节点，及包含未核算凭证的背景色
            this.Form.unaccount.BackColor = "CFFAD8";
            this.Form.accounted.BackColor = "#F1F7F8";

            this.Form.edtDtype.Value = this.PageParams["is_Xtypeid"];
            this.Form.edtDtype.SelectorPageParams["SelectOption"] = new System.Collections.Generic.List<ClientCommonLibrary.Common.BaseSelectOption>() { BaseSelectOption.CSO_MXZHSXM };

            this.Form.edtAtype.SelectorPageParams["CheckAssis"] = "0001000000";
            this.Form.edtAtype.Value = this.PageParams["is_AtypeId"];
            this.Form.edtAtype.SelectorPageParams["SelectOption"] = new System.Collections.Generic.List<ClientCommonLibrary.Common.BaseSelectOption>() { BaseSelectOption.CSO_MXZHSXM };

            // Both name lookups are deferred through BeginInvoke, so they run after the Value
            // assignments above.
            Form.edtDtype.Dispatcher.BeginInvoke(() =>
            {
                this.Form.edtDtype.Text = Service.GetBasicFullName(this.Form.edtDtype.Value.ToString(), "Department", "");
            });

            
            
            Form.edtAtype.Dispatcher.BeginInvoke(() =>
            {
                this.Form.edtAtype.Text = Service.GetBasicFullName(this.Form.edtAtype.Value.ToString(), "AtypeCW", "");
            });


        }

#region  数据相关函数 
        protected override void InitGrid(bool isLoadAType = true)
        {
            // The detail columns depend on the current ddeMode text, so a change of mode shows up
            // only once the grid is initialized again.
            this.InitGeneralDetailGrid2(this.Form.ddeMode.Text);

            base.InitGrid();
        }
#endregion

        /// <summary>
        /// 当记录查询设置的项目后，被调用
        /// </summary>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Both selectors are read whatever the sender, so PageParams holds the current
            // department and account before the base handler runs.
            this.PageParams["is_DtypeId"] = this.Form.edtDtype.Value;
            this.PageParams["is_AtypeId"] = this.Form.edtAtype.Value;
            base.DoSelectorSelected(sender, e);
        }
        protected override void SetReportTitle(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title ends with the mode text after two dashes, so printed reports show which
            // mode produced them.
            action.CMReportName = string.Format("部门三栏明细账--{0}", this.Form.ddeMode.Text);
        }
        internal void DoBtnCloseClick(object sender, System.EventArgs e)
        {
            this.Form.Close();
        }
        internal void BtnRefreshClick(object sender, System.EventArgs e)
        {
            RefreshGridData();
        }

        public DepartmentThreeColDetailAction(DepartmentThreeColDetailForm form)
            : base(form)
        {
        }

        public DepartmentThreeColDetailAction()
        {
        }
        protected override DepartmentThreeColDetailForm CreateForm()
        {
            return GamlReader.LoadForm<DepartmentThreeColDetailForm>(@"FAManage/Report/AssReport/DepartmentReport/DepartmentThreeColDetail.gaml");
        }

    }
}
