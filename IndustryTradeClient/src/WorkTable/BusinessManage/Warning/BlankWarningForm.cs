/*
 * Wires a warning form to a BlankWarningAction: the form's own Loading event, along with the
 * filter, locate and refresh clicks of its grid toolbar, all run handlers on the action.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using IndustryTradeClient.WorkTable.BusinessManage.Warning;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    public class BlankWarningForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            BlankWarningAction _action = (BlankWarningAction)this.Action;
            // Loading is the form's own event rather than a control's, so it is subscribed on this
            // instead of on a fetched field.
            this.Loading += _action.DoLoading;
            this.GridOperation.GridFilterClick += _action.DoFilterClick;
            this.GridOperation.GridLocateClick += _action.DoLocateClick;
            this.GridOperation.GridRefreshClick += _action.DoGridRefresh;
        }
    }
}
