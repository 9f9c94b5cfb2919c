/*
 * Drives the project-employee general ledger report. Initialize fixes the employee basic type,
 * general-ledger mode and project query type, then loads data. The query button opens a condition
 * dialog whose accepted PageParams replace this report's parameters before controls and data are
 * refreshed. The detail button opens the matching detail report with a copy of the same parameters
 * and the current view mode.
 */
using System;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 项目职员总账
    /// </summary>
    public class MtypeEmployeeAccountAction : MtypeAccountParentAction<MtypeEmployeeAccountForm, MtypeEmployeeAccountServiceProxy>
    {        
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            MtypeMode = MtypeBaiscType.BasicEmployee;
            QueryMode = AccountType.AtGeneral;
            // queryType is written before base.Initialize, so the base setup already sees the
            // project query type.
            PageParams["queryType"] = QueryType.QtMtype;
            base.Initialize();
            // Data is loaded only after base initialization, once the form controls and parameters
            // are in place.
            LoadData();
        }

        #region 工具栏事件

        #region 报表控制

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            action.CMReportName = string.Format("项目职员[{0}]总账--{1}", edtQueryType.Text.Trim(), edtViewType.Text.Trim());
        }

        #endregion
        /// <summary>
        /// 数据过滤
        /// </summary>
        internal void BtnQuery_Click(object sender, EventArgs e)
        {
            // Each click builds a new condition action, so its form starts from its own defaults
            // plus the queryType set below.
            var queryCondtion = new MtypeEmployeeAccountQueryAction();
            queryCondtion.Form.PageParams["queryType"] = edtQueryType.Value;
            queryCondtion.Form.ShowModal();
            queryCondtion.Form.Ok += (sender1, e1) =>
            {
                // The report's PageParams become a copy of the dialog's, so later edits in either
                // window stay separate.
                PageParams = queryCondtion.Form.PageParams.Clone();
                // queryType is written again after the copy, so the value in the main form's
                // selector wins over the dialog's.
                PageParams["queryType"] = edtQueryType.Value;
                // Controls are refreshed from the new parameters before loading, so the title and
                // selectors match the data shown.
                RefreshControlsValue();
                LoadData();
            };
        }

        /// <summary>
        /// 账户明细
        /// </summary>
        internal void BtnAccountDetail_Click(object sender, EventArgs e)
        {
            var action = new MtypeEmployeeDetailAction();
            // The detail window gets a snapshot of the current filters, plus the query type and
            // the view mode's display text.
            action.Form.PageParams = PageParams.Clone();
            action.Form.PageParams["queryType"] = edtQueryType.Value;
            action.Form.PageParams["DisplayMode"] = edtViewType.Text;
            action.ExecuteMDI();
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            LoadData();
        }

        #endregion

        #region  Constructor

        public MtypeEmployeeAccountAction(MtypeEmployeeAccountForm form) : base(form) { }

        public MtypeEmployeeAccountAction() { }

        #endregion

        #region CreateForm

        protected override MtypeEmployeeAccountForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeEmployeeAccountForm>("FAManage/Report/AssReport/MtypeReport/MtypeEmployeeAccount.gaml");
        }

        #endregion
    }
}
