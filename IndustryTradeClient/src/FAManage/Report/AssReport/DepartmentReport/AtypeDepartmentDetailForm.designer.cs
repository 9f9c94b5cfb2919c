using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    public class AtypeDepartmentDetailForm : Form
    {
        #region form initialize

        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnVoucher;
        internal CMToolButton btnSummary;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label unaccount;
        internal Label accounted;
        internal DropDownEdit ddeMode;
        internal XWSelectorEdit edtAtype;
        internal Label lblCondition;
        internal CMXWGrid grid;

        /// <summary>
        /// UI初始化
        /// </summary>
        protected override void InitializeAction()
        {
            this.queryParams = GetControl<HiddenField>("queryParams");
            this.btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = GetControl<CMReportAction>("printAction");
            this.btnRefresh = GetControl<CMToolButton>("btnRefresh");
            this.btnVoucher = GetControl<CMToolButton>("btnVoucher");
            this.btnSummary = GetControl<CMToolButton>("btnSummary");
            this.btnHelp = GetControl<CMToolButton>("btnHelp");
            this.btnClose = GetControl<CMToolButton>("btnClose");
            this.unaccount = GetControl<Label>("unaccount");
            this.accounted = GetControl<Label>("accounted");
            this.ddeMode = GetControl<DropDownEdit>("ddeMode");
            this.edtAtype = GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = GetControl<Label>("lblCondition");
            this.grid = GetControl<CMXWGrid>("grid");

            //事件触发
            var action = this.Action as AtypeDepartmentDetailAction;
            this.btnRefresh.Click += action.BtnRefreshClick;
            this.btnVoucher.Click += action.btnVoucher_Click;
            this.btnSummary.Click += action.btnSummary_Click;
            this.btnHelp.Click += action.HClick;
            this.btnClose.Click += action.DoBtnCloseClick;
            this.ddeMode.Change += action.DoDropDownEditChange;
            this.edtAtype.SelectorSelected += action.DoSelectorSelected;
            this.grid.CellRendering  += action.OnCellRendering;
            this.grid.RowRendering += action.OnRowRendering;
            this.grid.RowDoubleClick += action.OnRowDoubleClick;
            this.grid.RefreshMenuClick += action.BtnRefreshClick;
        }
        #endregion
    }
}
