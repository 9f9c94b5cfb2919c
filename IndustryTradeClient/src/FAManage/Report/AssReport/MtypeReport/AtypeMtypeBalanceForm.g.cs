namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport {
    
    
    /// <summary>
    /// AtypeMtypeBalanceForm
    /// </summary>
    public class AtypeMtypeBalanceForm : Galbenia.Windows.Controls.Form {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.CheckBox chkFilterZero;
        internal Galbenia.Windows.Controls.DropDownEdit ddeMode;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        /// <summary>
        /// This method is called after the instance of the form is created.
        /// </summary>
        /// <remarks>
        /// Here, you can initialize controls and establish data bindings. You can also read values from the context and populate controls manually.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnDetail = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetail");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.chkFilterZero = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkFilterZero");
            this.ddeMode = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeMode");
            this.edtAtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            AtypeMtypeBalanceAction action = ((AtypeMtypeBalanceAction)(this.Action));
            this.btnQuery.Click += new System.EventHandler(action.DoBtnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnDetail.Click += new System.EventHandler(action.DoBtnDetailClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.chkFilterZero.Click += new System.EventHandler(action.DoCheckBoxClick);
            this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
            this.edtAtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
