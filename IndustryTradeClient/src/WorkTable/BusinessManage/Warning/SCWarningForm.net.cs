/*
 * Connects a warning list window's grid toolbar to its action: InitializeAction fetches the grid
 * operation tools and the grid by name, casts Action to SCWarningAction, then forwards the filter,
 * locate and refresh clicks to DoFilterClick, DoLocateClick and DoGridRefresh. The grid itself
 * gets no subscription here.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Warning {
    
    
    /// <summary>
    /// <para>库存冲差提示</para>
    /// </summary>
    public class SCWarningForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            // Both lookups must run before the subscriptions below, because those read
            // GridOperation, which is null until assigned.
            this.GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            WorkTable.BusinessManage.Warning.SCWarningAction action = ((WorkTable.BusinessManage.Warning.SCWarningAction)(this.Action));
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
        }
    }
}
