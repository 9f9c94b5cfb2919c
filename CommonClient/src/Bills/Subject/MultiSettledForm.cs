/*
 * Connects a multi-settlement window, with a title, an editable grid and OK and Cancel buttons, to
 * MultiSettledAction. InitializeAction fetches the grid, two of its selector columns, and the
 * buttons by name. It then routes grid rendering, cell editing, column changes and both buttons to
 * the action, which holds all behaviour.
 */
namespace CommonClient.Bills.Subject {
    
    
    public class MultiSettledForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
        
        internal Galbenia.Windows.Controls.Button btnOk;

        internal Galbenia.Windows.Controls.Button btnCancel;
        
        protected override void InitializeAction() {
            this.LbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            // The grid's columns are looked up by composite names built from the grid name and the
            // column name. They stay local because only their Change events are needed.
            Galbenia.Windows.Controls.XWSelectorColumn xWSelectorColumn1 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍MainGrid卍xWSelectorColumn1");
            Galbenia.Windows.Controls.XWSelectorColumn xWSelectorColumn2 = this.GetControl<Galbenia.Windows.Controls.XWSelectorColumn>("__卍MainGrid卍xWSelectorColumn2");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            MultiSettledAction act = ((MultiSettledAction)(this.Action));
            // CellRendering lets the action adjust each cell as it is drawn, and CellBeginEdit
            // lets it react before a cell enters edit mode.
            this.MainGrid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(act.DoCellRendering);
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(act.DoCellBeginEdit);
            // Both selector columns share one Change handler, so DoSelectionColumnChange serves
            // changes from either column.
            xWSelectorColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(act.DoSelectionColumnChange);
            xWSelectorColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(act.DoSelectionColumnChange);
            this.btnOk.Click += new System.EventHandler(act.DobtnOkClick);
            this.btnCancel.Click += new System.EventHandler(act.DobtnCancelClick);
        }
    }
}
