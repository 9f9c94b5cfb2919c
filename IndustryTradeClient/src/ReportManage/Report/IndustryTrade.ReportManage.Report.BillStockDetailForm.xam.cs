/*
 * Looks up the bill stock detail report's toolbar buttons, condition label, grid operation bar and
 * grid by name, and stores them in typed fields. It then wires the form's own Loading event and
 * the controls' events to a BillStockDetailAction taken from the form's Action property.
 * queryParams, btnPrint, printAction and lblCondition are looked up but not subscribed.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.ReportManage.Report {
    
    
    /// <summary>
    /// BillStockDetailForm
    /// </summary>
    public class BillStockDetailForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        /// <summary>
        /// GridOperation is a separate CMGridOperationTools control. It raises its own filter,
        /// locate and refresh events, apart from the grid's.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
			this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
			this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
			this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
			this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
			this.btnCallBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCallBill");
			this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
			this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
			this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Throws InvalidCastException if Action is not a BillStockDetailAction.
            BillStockDetailAction action = ((BillStockDetailAction)(this.Action));
			// The subscription is on the form itself, so OnLoading runs only for Loading events
			// raised after this method has attached it.
			this.Loading += new System.EventHandler(action.OnLoading);
			this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
			this.btnCallBill.Click += new System.EventHandler(action.BtnViewBillClick);
			this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
			// Filter, locate and refresh from the operation bar each get their own handler.
			// DoGridRefresh is separate from BtnRefreshData on the toolbar button.
			this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
			this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
			this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
			// The grid sends both RowDoubleClick and CellClick. A double click may reach
			// OnCellClick as well as OnRowDoubleClick.
			this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDoubleClick);
			this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.DoCellRendering);
			this.grid.CellClick += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellClickEventArgs>(action.OnCellClick);
			// AfterDataBind fires once binding has finished, so DoAfterDataBind sees the bound
			// rows, while DoCellRendering runs as cells are drawn.
			this.grid.AfterDataBind += new System.EventHandler(action.DoAfterDataBind);
        }
    }
}

#pragma warning restore 1591
