/*
 * Looks up a grid and its operation toolbar by name. It then sends the form's Loaded event, the
 * toolbar's filter, locate and refresh clicks, and the grid's row double-clicks to handlers on the
 * BuyOrderWarningAction held in Action.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Warning {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    
    
    public class BuyOrderWarningForm : Form {
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.GridOperation = base.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // The lookups above come first because the subscriptions below read GridOperation and
            // grid. The explicit cast throws if Action is of another type.
            BuyOrderWarningAction form = ((BuyOrderWarningAction)(this.Action));
            this.Loaded += new System.EventHandler(form.DoFormLoaded);
            this.GridOperation.GridFilterClick += new System.EventHandler(form.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(form.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(form.DoGridRefresh);
            this.grid.RowDoubleClick += new System.EventHandler(form.DoRowDoubleClick);
        }
    }
}
