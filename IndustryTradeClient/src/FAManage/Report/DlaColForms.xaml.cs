/*
 * Hooks the employee three-column detail window to one DlaSonColAction. InitializeAction resolves
 * the toolbar buttons, the status labels, the mode drop-down and the grid from the DlaColForms
 * markup by name, then attaches each button and grid event to a handler on that action.
 */
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 雇员三栏明细表的窗口类
    /// </summary>
    public partial class DlaSonColForm : Form
    {
        // The controls of its markup (DlaColForms.xaml) and their handlers.
        internal CMToolPrintButton btnPrint;
        /// <summary>
        /// printAction and btnPrint are looked up, but no handler is attached to them in this
        /// method.
        /// </summary>
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnVoucher;
        internal CMToolButton btnSummary;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        /// <summary>
        /// The unaccount, accounted and lblCondition labels are only fetched; nothing in this
        /// method sets them.
        /// </summary>
        internal Galbenia.Windows.Controls.Label unaccount;
        internal Galbenia.Windows.Controls.Label accounted;
        internal Galbenia.Windows.Controls.DropDownEdit ddeMode;
        internal Galbenia.Windows.Controls.Label lblCondition;
        /// <summary>
        /// grid gets four hooks, including AfterReset, which no other control here uses.
        /// </summary>
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQuery = GetControl<CMToolButton>("btnQuery");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnVoucher = GetControl<CMToolButton>("btnVoucher");
            btnSummary = GetControl<CMToolButton>("btnSummary");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            unaccount = GetControl<Galbenia.Windows.Controls.Label>("unaccount");
            accounted = GetControl<Galbenia.Windows.Controls.Label>("accounted");
            ddeMode = GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeMode");
            lblCondition = GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = GetControl<CMXWGrid>("grid");

            // The explicit cast throws InvalidCastException if Action is not a DlaSonColAction,
            // before any button is wired.
            DlaSonColAction action = (DlaSonColAction)Action;
            // btnQuery and btnRefresh go to different handlers, so querying and refreshing can run
            // different code.
            btnQuery.Click += action.btnQueryClick;
            btnRefresh.Click += action.DoBtnRefreshClick;
            btnVoucher.Click += action.btnVoucherClick;
            btnSummary.Click += action.btnSummaryClick;
            btnHelp.Click += action.HClick;
            btnClose.Click += action.btnCloseClick;
            ddeMode.Change += action.ddeMode_Change;
            grid.RowDoubleClick += action.gridRowDoubleClick;
            grid.CellRendering += action.gridCellRendering;
            grid.AfterReset += action.gridAfterReset;
            grid.RowRendering += action.gridRowRendering;
        }
    }
}
