namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis {
    using System;
    using System.Diagnostics;
    using Carpa.Silverlight;
    using Galbenia.Windows.Controls;
    
    
    public class AtypeItemAnalysisForm : Form {
        
        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Calmebex.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        
        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Calmebex.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
        
        internal Label lblCondition;
        
        internal Calmebex.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.btnPrint = this.GetControl<Calmebex.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Calmebex.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = this.GetControl<Calmebex.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<Calmebex.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnHelp = this.GetControl<Calmebex.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Calmebex.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblTitle = this.GetControl<Calmebex.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<Calmebex.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            AtypeItemAnalysisAction action = ((AtypeItemAnalysisAction)(this.Action));
            this.btnQuery.Click += new System.EventHandler(action.btnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnHelp.Click += new System.EventHandler(action.btnHelpClick);
            this.btnClose.Click += new System.EventHandler(action.btnCloseClick);
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.gridCellRendering);
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(action.gridRowRendering);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
