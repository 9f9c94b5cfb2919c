/*
 * Wires a stock-warning grid to PartStockWarningAction. InitializeAction resolves the grid
 * operation toolbar, the grid and one number column, then routes the toolbar's filter, locate and
 * refresh clicks to the action. It also lets the action supply the display text for that column.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Warning {
    
    
    public class PartStockWarningForm : Galbenia.Windows.Controls.Form {

        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.GridOperation = ((Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools)(this.GetControl("GridOperation")));
            this.grid = ((Grasp.IndustryTrade.Controls.CMControls.CMXWGrid)(this.GetControl("grid")));
            // The number column is kept only in a local and found by its literal name, which must
            // match the layout exactly or the lookup below fails. Its GetDisplayText event lets
            // the action's GetDisplayText set the text shown for the column's values through
            // ColumnGetDisplayTextEventArgs.
            global::Galbenia.Windows.Controls.XWNumberColumn __卍grid卍xWNumberColumn1 = ((global::Galbenia.Windows.Controls.XWNumberColumn)(this.GetControl("__卍grid卍xWNumberColumn1")));
            global::IndustryTradeClient.WorkTable.BusinessManage.Warning.PartStockWarningAction action = ((global::IndustryTradeClient.WorkTable.BusinessManage.Warning.PartStockWarningAction)(this.Action));
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            __卍grid卍xWNumberColumn1.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.GetDisplayText);
        }
    }
}
