/*
 * Connects a report window's toolbar, legend labels and two grids to a MoneyStreamReadyAction.
 * InitializeAction first resolves every control by name into its field. It then casts Action once
 * and hooks the toolbar clicks to that action's handlers. It also hooks the main grid's
 * double-click, selection change and cell rendering, and DetailGrid's cell rendering. The print
 * controls and labels are only looked up and get no handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient;

namespace IndustryTradeClient.FAManage.Report
{
    public class MoneyStreamReadyForm : Form
    {
        #region Fields

        /// <summary>
        /// Fields are null until InitializeAction runs; being internal, they can be read by other
        /// types in the same assembly once set.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnLock;
        internal CMToolButton btnMoneyStream;
        internal CMToolButton btnView;
        internal CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblUnConductVoucherColor;
        internal Galbenia.Windows.Controls.Label lblUnConductVoucher;
        internal Galbenia.Windows.Controls.Label lblConductVoucherColor;
        internal Galbenia.Windows.Controls.Label lblConductVoucher;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMXWGrid grid;
        internal CMXWGrid DetailGrid;

        #endregion

        #region Contructor

        public MoneyStreamReadyForm()
        {
        }

        #endregion

        #region Override method

        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            btnLock = this.GetControl<CMToolButton>("btnLock");
            btnMoneyStream = this.GetControl<CMToolButton>("btnMoneyStream");
            btnView = this.GetControl<CMToolButton>("btnView");
            btnClose = this.GetControl<CMToolButton>("btnClose");
            lblUnConductVoucherColor = this.GetControl<Galbenia.Windows.Controls.Label>("lblUnConductVoucherColor");
            lblUnConductVoucher = this.GetControl<Galbenia.Windows.Controls.Label>("lblUnConductVoucher");
            lblConductVoucherColor = this.GetControl<Galbenia.Windows.Controls.Label>("lblConductVoucherColor");
            lblConductVoucher = this.GetControl<Galbenia.Windows.Controls.Label>("lblConductVoucher");
            lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = this.GetControl<CMXWGrid>("grid");
            DetailGrid = this.GetControl<CMXWGrid>("DetailGrid");

            // A single cast serves every subscription below. If Action is not a
            // MoneyStreamReadyAction, action is null and the first subscription throws
            // NullReferenceException.
            var action = this.Action as MoneyStreamReadyAction;

            btnQueryCond.Click += action.BtnQueryConditonClick;
            btnLock.Click += action.BtnLockBillClick;
            btnMoneyStream.Click += action.btnMoneyStreamClick;
            btnView.Click += action.BtnViewBillClick;
            btnClose.Click += action.BtnCloseClick;
            // Double-clicking a row reuses BtnViewBillClick, so it runs the same handler as the
            // View button.
            grid.RowDoubleClick += action.BtnViewBillClick;
            grid.SelectionChanged += action.OnGridSelectionChanged;
            // The main grid and DetailGrid get separate rendering handlers on the same action.
            grid.CellRendering += action.Grid_CellRendering;
            DetailGrid.CellRendering += action.DetailGrid_CellRendering;
        }
        #endregion
    }
}
