/*
 * Connects a report form's controls to a ProduceModelAction. InitializeAction resolves the hidden
 * query field, the print button and action, eleven toolbar buttons, the condition label, the grid
 * operation toolbar and the grid by name into their fields. It then casts Action to
 * ProduceModelAction and subscribes a handler to the Click of every toolbar button except print,
 * and to the grid toolbar's filter, locate and refresh events. The grid's row double-click also
 * gets a handler. The handlers cover refresh, model ordering, the stock check, material-shortage
 * calculation, add, modify, delete, copy, help and close.
 */
namespace IndustryTradeClient.StockManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class ProduceModelForm : Form
    {       
        
        internal HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnModelOrder;
        
        internal CMToolButton btnStockSuit;
        
        internal CMToolButton btnMaterialShortCalc;
        
        internal CMToolButton btnAddNew;
        
        internal CMToolButton btnModify;
        
        internal CMToolButton btnDelete;
        
        internal CMToolButton btnCopy;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
        
        /// <summary>
        /// The attribute tells a Just My Code debugger to step over this method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnModelOrder = this.GetControl<CMToolButton>("btnModelOrder");
            this.btnStockSuit = this.GetControl<CMToolButton>("btnStockSuit");
            this.btnMaterialShortCalc = this.GetControl<CMToolButton>("btnMaterialShortCalc");
            this.btnAddNew = this.GetControl<CMToolButton>("btnAddNew");
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnCopy = this.GetControl<CMToolButton>("btnCopy");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // This cast throws InvalidCastException if the form was given another action type,
            // before any subscription runs.
            ProduceModelAction Action = ((ProduceModelAction)(this.Action));
            // This subscription runs after every lookup because attaching to an event of a null
            // field throws. Both btnRefresh and the grid toolbar's refresh below run
            // DoGridRefresh, so the two refresh controls behave the same.
            this.btnRefresh.Click += new System.EventHandler(Action.DoGridRefresh);
            this.btnModelOrder.Click += new System.EventHandler(Action.BtnModelOrderClick);
            // btnStockSuit is wired to BtnCheckGoodsPairable. The field and handler names differ,
            // so trace this button by its handler.
            this.btnStockSuit.Click += new System.EventHandler(Action.BtnCheckGoodsPairable);
            this.btnMaterialShortCalc.Click += new System.EventHandler(Action.BtnMaterialShortCalc);
            this.btnAddNew.Click += new System.EventHandler(Action.BtnAddNewClick);
            this.btnModify.Click += new System.EventHandler(Action.BtnModifyClick);
            this.btnDelete.Click += new System.EventHandler(Action.BtnDeleteClick);
            this.btnCopy.Click += new System.EventHandler(Action.BtnCopyClick);
            this.btnHelp.Click += new System.EventHandler(Action.HClick);
            this.btnClose.Click += new System.EventHandler(Action.BtnCloseClick);
            this.GridOperation.GridFilterClick += new System.EventHandler(Action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(Action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(Action.DoGridRefresh);
            // A row double-click runs its own RowDblClick handler rather than BtnModifyClick, so a
            // change to one does not reach the other.
            this.grid.RowDoubleClick += new System.EventHandler(Action.RowDblClick);
        }
    }
}
