namespace IndustryTradeClient.FAManage.BusinessManage {
    
    
    /// <summary>
    /// IniBeginDataForm
    /// </summary>
    public class IniBeginDataForm : Galbenia.Windows.Controls.Form {
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCalBalance;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnImpStock;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnImpRP;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnImpPA;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnWeiWai;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnProduct;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
        internal Galbenia.Windows.Controls.Label lblShow;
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
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnCalBalance = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCalBalance");
            this.btnImpStock = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnImpStock");
            this.btnImpRP = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnImpRP");
            this.btnImpPA = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnImpPA");
            this.btnWeiWai = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnWeiWai");
            this.btnProduct = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnProduct");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
            this.lblShow = this.GetControl<Galbenia.Windows.Controls.Label>("lblShow");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            IniBeginDataAction action = ((IniBeginDataAction)(this.Action));
            this.btnModify.Click += new System.EventHandler(action.OnBtnModifyClick);
            this.btnCalBalance.Click += new System.EventHandler(action.OnBtnCalBalClick);
            this.btnImpStock.Click += new System.EventHandler(action.btnImportClick);
            this.btnImpRP.Click += new System.EventHandler(action.btnImportClick);
            this.btnImpPA.Click += new System.EventHandler(action.btnImportClick);
            this.btnWeiWai.Click += new System.EventHandler(action.btnImportClick);
            this.btnProduct.Click += new System.EventHandler(action.btnImportClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.grid.RowDoubleClick += new System.EventHandler(action.grid_DoRowDblClick);
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.grid_OnCellRendering);
        }
    }
}
