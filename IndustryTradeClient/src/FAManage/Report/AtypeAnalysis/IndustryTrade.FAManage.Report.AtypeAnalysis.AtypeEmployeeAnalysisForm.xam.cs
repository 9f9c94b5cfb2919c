/*
 * Looks up the employee analysis report's toolbar buttons, title and condition labels and grid by
 * name, and stores them in typed fields. It then hands their events to an
 * AtypeEmployeeAnalysisAction obtained from the form's Action property. Lookups precede
 * subscriptions so that no += runs on an unassigned field. btnPrint, printAction, lblTitle and
 * lblCondition are fetched but receive no handler here.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis {
    
    
    /// <summary>
    /// AtypeEmployeeAnalysisForm
    /// </summary>
    public class AtypeEmployeeAnalysisForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
			this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
			this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
			this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
			this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
			this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
			this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
			this.lblTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
			this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast fails with InvalidCastException unless the form's Action is an
            // AtypeEmployeeAnalysisAction.
            AtypeEmployeeAnalysisAction action = ((AtypeEmployeeAnalysisAction)(this.Action));
			this.btnQuery.Click += new System.EventHandler(action.btnQueryClick);
			// BtnRefreshClick is subscribed twice in this method: here for the toolbar button and
			// below for the grid's RefreshMenuClick. Both entry points share one refresh path.
			this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
			this.btnHelp.Click += new System.EventHandler(action.btnHelpClick);
			this.btnClose.Click += new System.EventHandler(action.btnCloseClick);
			// The grid gets both a per-cell and a per-row rendering handler. Formatting can be set
			// at either level.
			this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.gridCellRendering);
			this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(action.gridRowRendering);
			this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}

#pragma warning restore 1591
