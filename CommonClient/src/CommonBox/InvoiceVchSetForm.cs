/*
 * Wires an invoice voucher setup window, a grid with select-all, clear-all and OK buttons, to
 * InvoiceVchSetAction. Each control is fetched by name and its events are routed to action
 * handlers, so the row selection logic sits entirely in the action.
 */
namespace CommonClient.CommonBox {
    
    
    public class InvoiceVchSetForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        internal Galbenia.Windows.Controls.Button btnSelectAll;

        internal Galbenia.Windows.Controls.Button btnClearAll;

        internal Galbenia.Windows.Controls.Button btnOK;
        
        protected override void InitializeAction() {
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.btnSelectAll = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelectAll");
            this.btnClearAll = this.GetControl<Galbenia.Windows.Controls.Button>("btnClearAll");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            InvoiceVchSetAction act = ((InvoiceVchSetAction)(this.Action));
            // A row double-click gets its own handler, separate from the buttons that act on all
            // rows.
            this.grid.RowDoubleClick += new System.EventHandler(act.DoOnRowDoubleClick);
            this.btnSelectAll.Click += new System.EventHandler(act.btnSelectAllClick);
            this.btnClearAll.Click += new System.EventHandler(act.btnClearAllClick);
            // OK is routed to btnOKClick, which receives control when the user confirms the grid
            // setup.
            this.btnOK.Click += new System.EventHandler(act.btnOKClick);
        }
    }
}
