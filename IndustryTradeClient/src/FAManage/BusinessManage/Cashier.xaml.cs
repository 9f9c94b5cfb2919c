/*
 * Binds the cashier window's named markup controls to fields and routes their events to a
 * CashierAction taken from the form's Action. InitializeAction first looks up each control by
 * name, then casts Action and attaches handlers, so every field is set before any handler can
 * fire. The form has no logic of its own: every wired click, cell render and row double-click runs
 * in the action.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// The fields are internal, so other types in the same assembly can reach these controls
    /// directly.
    /// </summary>
    public class CashierForm : Form
    {
        /// <summary>
        /// btnPrint, lblTitle and lblQueryDate get no handlers here, so any use of them happens in
        /// the action.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        /// <summary>
        /// printAction is fetched below but gets no event handler in this method.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnWrite;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancelWrite;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBatchWrite;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnVoucher;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSummary;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Label lblTitle;
        internal CheckBox chkVchNo;
        internal Label lblQueryDate;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;

        #region "Constructor"

        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method by default.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // Each lookup passes the control's markup name as a string, so renaming a control in
            // the markup without changing the matching string here breaks the lookup.
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnWrite = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnWrite");
            this.btnCancelWrite = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancelWrite");
            this.btnBatchWrite = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnBatchWrite");
            this.btnVoucher = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnVoucher");
            this.btnSummary = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSummary");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblTitle = this.GetControl<Label>("lblTitle");
            this.chkVchNo = this.GetControl<CheckBox>("chkVchNo");
            this.lblQueryDate = this.GetControl<Label>("lblQueryDate");
            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            // The explicit cast throws InvalidCastException if this form is paired with any action
            // that is not a CashierAction.
            CashierAction action = (CashierAction)(this.Action);
            // Handlers are attached only after all controls are fetched, so a handler can use any
            // field once events begin.
            this.btnQuery.Click += new System.EventHandler(action.btnQuery_Click);
            // Write, cancel-write and batch-write each have their own handler, so each button runs
            // separately.
            this.btnWrite.Click += new System.EventHandler(action.btnWrite_Click);
            this.btnCancelWrite.Click += new System.EventHandler(action.btnCancelWrite_Click);
            this.btnBatchWrite.Click += new System.EventHandler(action.btnBatchWrite_Click);
            // The voucher and summary buttons each call their own action method.
            this.btnVoucher.Click += new System.EventHandler(action.btnVoucher_Click);
            this.btnSummary.Click += new System.EventHandler(action.btnSummary_Click);
            this.btnHelp.Click += new System.EventHandler(action.btnHelpClick);
            // Closing the window runs through the action's DoBtnCloseClick, not through the form.
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            // The voucher-number checkbox reacts to Click, so its change is handled at once, not
            // on query.
            this.chkVchNo.Click += new System.EventHandler(action.chkVchNoClick);
            // CellRendering fires for each cell as it is drawn, so the handler runs many times per
            // refresh and should stay light.
            this.MainGrid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.MainGrid_CellRendering);
            // Double-clicking a row goes to MainGrid_DoubleClick.
            this.MainGrid.RowDoubleClick += new System.EventHandler(action.MainGrid_DoubleClick);
        }

        #endregion
    }
}
