/*
 * Wires a list form's controls to a GetPtypeProdureListAction. InitializeAction resolves nine
 * toolbar buttons, the cmbType drop-down and the grid by name into their fields. It then casts
 * Action to the concrete action type and subscribes a handler to each button's Click. The
 * drop-down's Change event and four grid events also get handlers, so the action responds to type
 * changes, row double-clicks, cell edits beginning and the grid finishing its load. Unlike the
 * report forms here, it has no queryParams or print controls.
 */
namespace IndustryTradeClient.StockManage.BusinessManage
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class GetPtypeProdureListForm : Form
    {        
        internal CMToolButton btnSelected;
        
        internal CMToolButton btnQueryCond;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnCalc;

        internal CMToolButton btnMaterialShortCalc;

        internal CMToolButton btnAdd;
        
        internal CMToolButton btnModify;
        
        internal CMToolButton btnDelete;
        
        internal CMToolButton btnClose;
        
        internal DropDownEdit cmbType;
        
        internal CMXWGrid grid;
        
        /// <summary>
        /// Hidden from Just My Code debugging, so stepping passes over this generated-style wiring.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.btnSelected = this.GetControl<CMToolButton>("btnSelected");
            this.btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnCalc = this.GetControl<CMToolButton>("btnCalc");
            this.btnMaterialShortCalc = this.GetControl<CMToolButton>("btnMaterialShortCalc");
            this.btnAdd = this.GetControl<CMToolButton>("btnAdd");
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.cmbType = this.GetControl<DropDownEdit>("cmbType");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // An Action of any other type makes this cast throw InvalidCastException before any
            // handler is attached.
            GetPtypeProdureListAction Action = ((GetPtypeProdureListAction)(this.Action));
            // Every control lookup precedes this point. Adding a handler to an event on a field
            // that is still null would throw NullReferenceException.
            this.btnSelected.Click += new System.EventHandler(Action.DoSelected);
            this.btnQueryCond.Click += new System.EventHandler(Action.DoQueryCond);
            this.btnRefresh.Click += new System.EventHandler(Action.DoRefresh);
            this.btnCalc.Click += new System.EventHandler(Action.DoCalc);
            this.btnMaterialShortCalc.Click += new System.EventHandler(Action.DoMaterialShortCalc);
            this.btnAdd.Click += new System.EventHandler(Action.DoAdd);
            this.btnModify.Click += new System.EventHandler(Action.DoModify);
            this.btnDelete.Click += new System.EventHandler(Action.DoDelete);
            this.btnClose.Click += new System.EventHandler(Action.DoClose);
            this.cmbType.Change += new System.EventHandler(Action.DoTypeChange);
            this.grid.RowDoubleClick += new System.EventHandler(Action.DoRowDblClick);
            // Because CellBeginEdit uses the generic EventHandler, CellBeginEdit on the action
            // must take DataGridCellBeginEditEventArgs as its second parameter.
            this.grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(Action.CellBeginEdit);
            // Loaded is a WPF routed event, so DoGridLoaded needs the RoutedEventHandler signature
            // (object, RoutedEventArgs) instead of EventHandler.
            this.grid.Loaded += new System.Windows.RoutedEventHandler(Action.DoGridLoaded);
        }
    }
}
