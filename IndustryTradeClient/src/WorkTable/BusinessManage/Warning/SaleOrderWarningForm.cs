/*
 * Binds a grid form to its controller object. InitializeAction resolves the grid-operation toolbar
 * and the grid, casts Action to SaleOrderWarningAction, and routes filter, locate and refresh
 * clicks to it. Unlike the expiration-date form, it also hooks Loaded and grid row double-clicks,
 * so the action can act when the form appears and when a row is opened.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Browser;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeClient.WorkTable.BusinessManage.Warning;
    using Grasp.IndustryTrade.Controls;

    public class SaleOrderWarningForm : Form
    {
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        public SaleOrderWarningForm()
        {
        }

        /// <summary>
        /// The controls are looked up first because the subscriptions below dereference both
        /// fields.
        /// </summary>
        protected override void InitializeAction()
        {
            GridOperation = GetControl<CMGridOperationTools>("GridOperation");
            grid = GetControl<CMXWGrid>("grid");

            // The explicit cast throws InvalidCastException unless Action is a
            // SaleOrderWarningAction.
            SaleOrderWarningAction action = (SaleOrderWarningAction)base.Action;
            Loaded += action.DoFormLoaded;
            GridOperation.GridFilterClick += action.DoFilterClick;
            GridOperation.GridLocateClick += action.DoLocateClick;
            GridOperation.GridRefreshClick += action.DoGridRefresh;
            // A double-click on a grid row goes to the action, which receives the event from the
            // grid.
            grid.RowDoubleClick += action.DoRowDoubleClick;
        }
    }
}
