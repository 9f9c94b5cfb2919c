/*
 * Wires a voucher-checking screen. InitializeAction fetches toolbar buttons, labels, a sort
 * checkbox and the main grid by name into internal fields, then hands every user event to one
 * VchCheckAction instance. The lookups come first because each subscription below reads one of
 * these fields. The print controls and the two labels are only stored, not subscribed, so whatever
 * drives them works through the fields.
 */
namespace IndustryTradeClient.FAManage.BusinessManage {
    using System;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    using System.Windows.Controls;
    
    
    public class VchCheckForm : Form {
        internal CMToolPrintButton btnPrint;

        internal CMReportAction printAction;

        internal CMToolButton btnQuery;

        internal CMToolButton btnCheck;

        internal CMToolButton btnCancelCheck;

        internal CMToolButton btnBatchCheck;

        internal CMToolButton btnVoucher;

        internal CMToolButton btnHelp;

        internal CMToolButton btnClose;

        internal Label lblTitle;

        internal CMCheckBox chkSortVoucherType;

        internal Label lblCondition;

        internal CMXWGrid MainGrid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.btnQuery = base.GetControl<CMToolButton>("btnQuery");
            this.btnCheck = base.GetControl<CMToolButton>("btnCheck");
            this.btnCancelCheck = base.GetControl<CMToolButton>("btnCancelCheck");
            this.btnBatchCheck = base.GetControl<CMToolButton>("btnBatchCheck");
            this.btnVoucher = base.GetControl<CMToolButton>("btnVoucher");
            this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.lblTitle = base.GetControl<Label>("lblTitle");
            this.chkSortVoucherType = base.GetControl<CMCheckBox>("chkSortVoucherType");
            this.lblCondition = base.GetControl<Label>("lblCondition");
            this.MainGrid = base.GetControl<CMXWGrid>("MainGrid");
            // One action instance receives every handler below, so any state it keeps is shared by
            // the query, check, cancel-check, batch, voucher, help and close buttons and by the
            // grid events. The cast throws InvalidCastException if Action is not a VchCheckAction.
            VchCheckAction action = (VchCheckAction)(this.Action);
            this.btnQuery.Click += new System.EventHandler(action.btnQuery_Click);
            this.btnCheck.Click += new System.EventHandler(action.btnCheck_Click);
            this.btnCancelCheck.Click += new System.EventHandler(action.btnCancelCheck_Click);
            this.btnBatchCheck.Click += new System.EventHandler(action.btnBatchCheck_Click);
            this.btnVoucher.Click += new System.EventHandler(action.btnVoucher_Click);
            this.btnHelp.Click += new System.EventHandler(action.btnHelpClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            // The checkbox is hooked on its Click event, so DoSetSortVoucherTypeClick runs on each
            // click rather than on a separate value-change event.
            this.chkSortVoucherType.Click += new System.EventHandler(action.DoSetSortVoucherTypeClick);
            // CellRendering uses the generic EventHandler with DataGridCellRenderingEventArgs, so
            // the handler gets arguments for each cell it renders, while RowDoubleClick below
            // carries plain EventArgs.
            this.MainGrid.CellRendering += new System.EventHandler<DataGridCellRenderingEventArgs>(action.MainGrid_CellRendering);
            this.MainGrid.RowDoubleClick += new System.EventHandler(action.MainGrid_DoubleClick);
        }
    }
}
