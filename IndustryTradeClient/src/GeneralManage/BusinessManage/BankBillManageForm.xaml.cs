/*
 * Wires the bank bill management form to BankBillManageAction. InitializeAction binds twelve
 * controls by name. It then routes the query-condition, add, modify, delete, over, help and close
 * toolbar clicks and the grid's row double-click to the action. The print button, report action,
 * hidden query field and condition label are fetched but get no handler here. Binding must come
 * first, since subscribing through a field that is still null throws NullReferenceException.
 */
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class BankBillManageForm : Form
    {
        /// <summary>
        /// queryParams is a hidden field with no handler. It is only exposed as an internal field.
        /// </summary>
        internal HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAdd;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnOver;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// DebuggerNonUserCode lets the debugger step over this wiring, so break in the action's
        /// handlers instead.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAdd");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnOver = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnOver");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The explicit cast throws InvalidCastException if Action is not a
            // BankBillManageAction, which stops the method before any handler is attached.
            BankBillManageAction CurrentAction = ((BankBillManageAction)(this.Action));
            this.btnQueryCond.Click += new System.EventHandler(CurrentAction.BtnQueryConditonClick);
            this.btnAdd.Click += new System.EventHandler(CurrentAction.BtnAddClick);
            this.btnModify.Click += new System.EventHandler(CurrentAction.BtnModifyClick);
            this.btnDelete.Click += new System.EventHandler(CurrentAction.BtnDeleteClick);
            this.btnOver.Click += new System.EventHandler(CurrentAction.BtnOverClick);
            this.btnHelp.Click += new System.EventHandler(CurrentAction.HClick);
            this.btnClose.Click += new System.EventHandler(CurrentAction.BtnCloseClick);
            // Double-clicking a row goes to DoRowDblClick, a handler separate from BtnModifyClick,
            // so changing what the modify button does leaves the double-click unchanged.
            this.grid.RowDoubleClick += new System.EventHandler(CurrentAction.DoRowDblClick);
        }
    }
}
