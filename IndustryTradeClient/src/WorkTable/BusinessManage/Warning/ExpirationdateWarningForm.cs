/*
 * Binds a grid form to its controller object. InitializeAction resolves the grid-operation toolbar
 * and the grid by name, casts Action to ExpirationdateWarningAction, and routes the toolbar's
 * filter, locate and refresh clicks to that action. The grid itself gets no handler here.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Browser;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using Grasp.IndustryTrade.Controls;

    public class ExpirationdateWarningForm : Form
    {
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        public ExpirationdateWarningForm()
        {
        }

        /// <summary>
        /// Both lookups have to run before the wiring, because the `+=` lines dereference
        /// GridOperation.
        /// </summary>
        protected override void InitializeAction()
        {
            GridOperation = GetControl<CMGridOperationTools>("GridOperation");
            grid = GetControl<CMXWGrid>("grid");

            // The explicit cast throws InvalidCastException unless Action is an
            // ExpirationdateWarningAction.
            ExpirationdateWarningAction action = (ExpirationdateWarningAction)base.Action;
            GridOperation.GridFilterClick += action.DoFilterClick;
            GridOperation.GridLocateClick += action.DoLocateClick;
            GridOperation.GridRefreshClick += action.DoGridRefresh;
        }
    }
}
