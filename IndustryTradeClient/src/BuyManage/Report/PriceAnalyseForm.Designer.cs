#pragma warning disable 1591

namespace IndustryTradeClient.BuyManage.Report {
    
    
    /// <summary>
    /// PriceAnalyseForm
    /// </summary>
    public class PriceAnalyseForm : Galbenia.Windows.Controls.Form {
        
        /// <summary>
        /// queryParams 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        /// <summary>
        /// btnPrint 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        /// <summary>
        /// printAction 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        /// <summary>
        /// btnRefresh 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        /// <summary>
        /// btnCallBill 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        
        /// <summary>
        /// btnHelp 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        /// <summary>
        /// btnClose 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        /// <summary>
        /// lblCondition 控件。
        /// </summary>
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        /// <summary>
        /// GridOperation 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        
        /// <summary>
        /// grid 控件。
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnCallBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCallBill");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
        }
    }
}

#pragma warning restore 1591
