/*
 * Gives an employee detail report screen typed references to its controls, then connects their
 * events to an EmployeeAtypeDetailAction that holds the behaviour. InitializeAction fetches each
 * control by its layout name before it casts the form's Action, so every field is already set when
 * the first handler is attached. The refresh button and the grid's refresh menu share one handler,
 * so both paths reload the same way.
 */
namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;

    public class EmployeeAtypeDetailForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnVoucher;
        internal CMToolButton btnSummary;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label unaccount;
        internal Label accounted;
        internal DropDownEdit ddeMode;
        internal XWSelectorEdit edtEtype;
        internal Label lblCondition;
        internal CMXWGrid grid;

        /// <summary>
        /// DebuggerNonUserCode marks this method as non-user code, so a debugger with Just My Code
        /// turned on steps over this wiring.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnVoucher = this.GetControl<CMToolButton>("btnVoucher");
            this.btnSummary = this.GetControl<CMToolButton>("btnSummary");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.unaccount = this.GetControl<Label>("unaccount");
            this.accounted = this.GetControl<Label>("accounted");
            this.ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            this.edtEtype = this.GetControl<XWSelectorEdit>("edtEtype");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast requires the form's Action to be an EmployeeAtypeDetailAction. Any other
            // type throws an InvalidCastException before any handler below is attached.
            EmployeeAtypeDetailAction action = ((EmployeeAtypeDetailAction)(this.Action));
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnVoucher.Click += new System.EventHandler(action.btnVoucher_Click);
            this.btnSummary.Click += new System.EventHandler(action.btnSummary_Click);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            // The mode drop-down and the type selector send their changes to separate handlers.
            // The selector's handler receives SelectorSelectedEventArgs rather than plain
            // EventArgs.
            this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
            this.edtEtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectorSelected);
            // Each rendering event carries its own typed argument, so the two action methods must
            // take DataGridCellRenderingEventArgs and DataGridRowRenderingEventArgs respectively,
            // or this line fails to build.
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(action.OnRowRendering);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDoubleClick);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
