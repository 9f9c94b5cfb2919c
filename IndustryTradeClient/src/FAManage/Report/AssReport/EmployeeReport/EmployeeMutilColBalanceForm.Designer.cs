namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    #region   using

    using System;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using Galbenia.Windows.Controls.Primitives;

    #endregion

    /// <summary>
    /// 职员往来账
    /// </summary>
    public class EmployeeMutilColBalanceForm : Form
    {
        #region   field

        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnVoucher;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal XWSelectorEdit edtEtype;
        internal XWSelectorEdit edtAtype;
        internal Label lblCondition;
        internal CMXWGrid grid;

        #endregion

        #region   method

        /// <summary>
        /// 界面初始化
        /// </summary>
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQuery = this.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnVoucher = this.GetControl<CMToolButton>("btnVoucher");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.edtEtype = this.GetControl<XWSelectorEdit>("edtEtype");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<CMXWGrid>("grid");

            EmployeeMutilColBalanceAction action = (EmployeeMutilColBalanceAction)this.Action;
            this.btnQuery.Click += new EventHandler(action.DoBtnQueryClick);
            this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            btnVoucher.Click += new EventHandler(action.btnVoucher_Click);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.DoBtnCloseClick);
            this.edtEtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(action.OnSelfRowRendering);
            this.grid.RowDoubleClick += new EventHandler(action.OnRowDoubleClick);
            this.grid.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
        }

        #endregion
    }
}
