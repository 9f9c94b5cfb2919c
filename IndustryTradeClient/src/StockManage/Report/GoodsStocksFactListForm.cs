/*
 * Binds a report form's controls to fields and routes their events to a GoodsStocksFactListAction.
 * InitializeAction looks up each control by name, casts the form's Action to that action type, and
 * then attaches handlers. The refresh, detail-view, help and close buttons get handlers, as do the
 * grid toolbar's filter, locate and refresh events and the grid's row double-click.
 */
namespace IndustryTradeClient.StockManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class GoodsStocksFactListForm : Form
    {        
        internal HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnDetailView;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal CMTitleLable lbTitle;
        
        internal Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
        
        /// <summary>
        /// Marked non-user code, so a Just My Code debugger skips stepping into it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnDetailView = this.GetControl<CMToolButton>("btnDetailView");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lbTitle = this.GetControl<CMTitleLable>("lbTitle");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // Throws InvalidCastException when Action is of another type; all handlers below come
            // from this cast result.
            GoodsStocksFactListAction Action = ((GoodsStocksFactListAction)(this.Action));
            // The handlers are attached only after every field is assigned, since attaching to an
            // event on a null field would throw.
            this.btnRefresh.Click += new System.EventHandler(Action.btnRefreshClick);
            this.btnDetailView.Click += new System.EventHandler(Action.btnDetailViewClick);
            this.btnHelp.Click += new System.EventHandler(Action.HClick);
            this.btnClose.Click += new System.EventHandler(Action.BtnCloseClick);
            this.GridOperation.GridFilterClick += new System.EventHandler(Action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(Action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(Action.DoGridRefresh);
            // A row double-click runs the same btnDetailViewClick as the detail button, so editing
            // that handler changes both gestures. Its sender is the grid here and the button
            // above.
            this.grid.RowDoubleClick += new System.EventHandler(Action.btnDetailViewClick);
        }
    }
}
