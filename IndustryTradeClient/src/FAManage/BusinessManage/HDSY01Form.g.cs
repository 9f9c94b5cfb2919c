namespace IndustryTradeClient.FAManage.BusinessManage {
    
    
    /// <summary>
    /// HDSY01Form
    /// </summary>
    public class HDSY01Form : Galbenia.Windows.Controls.Form {
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSelectAllYes;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSelectAllNo;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnMakeVoucher;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMDateEdit dedtDate;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        /// <summary>
        /// This method is called after the instance of the form is created.
        /// </summary>
        /// <remarks>
        /// Here, you can initialize controls and establish data bindings. You can also read values from the context and populate controls manually.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnSelectAllYes = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSelectAllYes");
            this.btnSelectAllNo = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSelectAllNo");
            this.btnMakeVoucher = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnMakeVoucher");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.dedtDate = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMDateEdit>("dedtDate");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            Galbenia.Windows.Controls.MultiSelectColumn multiSelectColumn1 = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍grid卍multiSelectColumn1");
            HDSY01Action action = ((HDSY01Action)(this.Action));
            this.btnRefresh.Click += new System.EventHandler(action.DobtnRefreshClick);
            this.btnSelectAllYes.Click += new System.EventHandler(action.btnSelectAllYesClick);
            this.btnSelectAllNo.Click += new System.EventHandler(action.btnSelectAllNoClick);
            this.btnMakeVoucher.Click += new System.EventHandler(action.btnMakeVoucherClick);
            this.btnHelp.Click += new System.EventHandler(action.btnHelpClick);
            this.btnClose.Click += new System.EventHandler(action.btnCloseClick);
            this.dedtDate.Change += new System.EventHandler(action.dedtDateChange);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDoubleClick);
            this.grid.RefreshMenuClick += new System.EventHandler(action.DobtnRefreshClick);
            multiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoSelectOnChange);
        }
    }
}
