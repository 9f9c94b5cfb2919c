/*
 * Wires a unit selection window, with a title, a grid of units and a Selected button, to
 * SelectUnitAction. The controls are fetched by name and both ways of choosing a row go to action
 * handlers.
 */
namespace CommonClient.Selector {
    
    
    public class SelectUnitForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        internal Galbenia.Windows.Controls.Button btnSelected;
        
        protected override void InitializeAction() {
            this.lbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.btnSelected = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelected");
            SelectUnitAction act = ((SelectUnitAction)(this.Action));
            // Double-clicking a row and clicking Selected go to separate handlers,
            // OnRowDoubleClick and OnSelectedClick.
            this.grid.RowDoubleClick += new System.EventHandler(act.OnRowDoubleClick);
            this.btnSelected.Click += new System.EventHandler(act.OnSelectedClick);
        }
    }
}
