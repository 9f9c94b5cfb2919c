/*
 * Binds a grid form to its ARAPWarningAction. InitializeAction fetches the grid tool strip and the
 * grid by name into internal fields and casts the form's Action. It then attaches action methods
 * to the form's Loaded event, to the tool strip's filter, locate and refresh events, and to the
 * grid's row double-click.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    public class ARAPWarningForm : Form
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast requires Action to be an ARAPWarningAction. Any other type throws
            // InvalidCastException, and a null Action fails at the first binding.
            WorkTable.BusinessManage.Warning.ARAPWarningAction actObj = (WorkTable.BusinessManage.Warning.ARAPWarningAction)this.Action;
            // Only Loaded is bound, not Loading or Closing, so OnFormLoaded is the action's sole
            // form-lifecycle hook in this class.
            this.Loaded += new EventHandler(actObj.OnFormLoaded);
            this.GridOperation.GridFilterClick += new EventHandler(actObj.DoFilterClick);
            this.GridOperation.GridLocateClick += new EventHandler(actObj.DoLocateClick);
            this.GridOperation.GridRefreshClick += new EventHandler(actObj.DoGridRefresh);
            this.grid.RowDoubleClick += new EventHandler(actObj.DoRowDoubleClick);
        }

        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
