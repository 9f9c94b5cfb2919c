/*
 * Looks up the expense selector's controls by name and wires their events to the
 * ExpenseBillByVchTypeAction that is the form's Action. The controls are fetched before any
 * handler is attached, because each subscription goes through the fetched field. The pitch button
 * and a row double-click both go to DoBtnSeleceClassClick, so either one picks the current row.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 待摊费用选单的窗体：选一行（按钮或双击）交给 ExpenseBillByVchTypeAction
    /// </summary>
    public class ExpenseBillByVchTypeForm : Form
    {
        internal HiddenField retRecords;
        internal CMToolButton btnPitch;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid ndxGrid;

        protected override void InitializeAction()
        {
            retRecords = GetControl<HiddenField>("retRecords");
            btnPitch = GetControl<CMToolButton>("btnPitch");
            btnQuery = GetControl<CMToolButton>("btnQuery");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblCondition = GetControl<Label>("lblCondition");
            ndxGrid = GetControl<CMXWGrid>("ndxGrid");
            // The cast throws if the form's Action is of another type, so this form only works
            // with an ExpenseBillByVchTypeAction.
            ExpenseBillByVchTypeAction action = (ExpenseBillByVchTypeAction)Action;
            Loading += new EventHandler(action.DoLoading);
            btnPitch.Click += new EventHandler(action.DoBtnSeleceClassClick);
            btnQuery.Click += new EventHandler(action.BtnQueryConditonClick);
            btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            btnClose.Click += new EventHandler(action.BtnCloseClick);
            ndxGrid.RowDoubleClick += new EventHandler(action.DoBtnSeleceClassClick);
        }
    }
}
