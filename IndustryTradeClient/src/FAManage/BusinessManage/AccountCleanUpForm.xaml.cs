/*
 * Connects the account cleanup form's markup to AccountCleanUpAction. InitializeAction first fills
 * each field by control name, then hands the four toolbar clicks and the period checkbox's change
 * to the action. The fields are filled before any subscription, because adding a handler through a
 * field that is still null would throw NullReferenceException.
 */
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class AccountCleanUpForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSelectAll;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSelectNone;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal CheckBox ckIsAllPeriod;
        internal Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this wiring, so breakpoints belong in
        /// the action's handlers.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.btnSelectAll = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSelectAll");
            this.btnSelectNone = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSelectNone");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            // Only the checkbox gets a Change handler. The label and grid are fetched but get no
            // event here, and stay reachable only through their internal fields.
            this.ckIsAllPeriod = this.GetControl<CheckBox>("ckIsAllPeriod");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");

            AccountCleanUpAction CurrentAction = ((AccountCleanUpAction)(this.Action));
            this.btnSelectAll.Click += new System.EventHandler(CurrentAction.btnSelectAllClick);
            this.btnSelectNone.Click += new System.EventHandler(CurrentAction.btnSelectNoneClick);
            this.btnDelete.Click += new System.EventHandler(CurrentAction.BtnDeleteVoucher);
            this.btnClose.Click += new System.EventHandler(CurrentAction.BtnCloseClick);
            this.ckIsAllPeriod.Change += new System.EventHandler(CurrentAction.DoIsAllPeriod);
        }
    }
}
