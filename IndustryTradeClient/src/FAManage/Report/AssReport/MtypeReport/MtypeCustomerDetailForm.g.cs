namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport {
    
    
    /// <summary>
    /// MtypeCustomerDetailForm
    /// </summary>
    public class MtypeCustomerDetailForm : Galbenia.Windows.Controls.Form {
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnViewVoucher;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnSummery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton gbtnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
        internal Galbenia.Windows.Controls.DropDownEdit edtViewType;
        internal Galbenia.Windows.Controls.DropDownEdit edtQueryType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid mainGrid;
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
            this.gbtnViewVoucher = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnViewVoucher");
            this.gbtnSummery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnSummery");
            this.gbtnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnHelp");
            this.gbtnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("gbtnClose");
            this.lblTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
            this.edtViewType = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtViewType");
            this.edtQueryType = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtQueryType");
            this.edtAtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.mainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("mainGrid");
            MtypeCustomerDetailAction action = ((MtypeCustomerDetailAction)(this.Action));
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.mainGrid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
