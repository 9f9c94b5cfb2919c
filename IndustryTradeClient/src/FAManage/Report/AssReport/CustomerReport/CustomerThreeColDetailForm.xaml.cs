/*
 * Connects the toolbar, filters and grid of the customer three-column detail form to one
 * CustomerThreeColDetailAction. InitializeAction fetches each named markup control into a typed
 * field. It then hooks the toolbar clicks, the two selector edits, the mode drop-down and the
 * grid's rendering, double-click and refresh-menu events to handlers on that single action object.
 */
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// 客户科目明细表的界面处理
    /// </summary>
    public partial class CustomerThreeColDetailForm : Form
    {
        // The controls of its markup (CustomerThreeColDetailForm.xaml) and their handlers.
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        /// <summary>
        /// btnPrint and printAction are fetched but get no handler in this method.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnVoucher;
        internal CMToolButton btnSummary;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        /// <summary>
        /// The unaccount and accounted labels and lblCondition are only looked up; nothing here
        /// sets their text.
        /// </summary>
        internal Galbenia.Windows.Controls.Label unaccount;
        internal Galbenia.Windows.Controls.Label accounted;
        /// <summary>
        /// edtBtype and edtAtype share DoSelectorSelected, so that handler receives events from
        /// both selectors and has only its sender argument to tell them apart.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBtype;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
        internal Galbenia.Windows.Controls.DropDownEdit ddeMode;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            queryParams = GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnVoucher = GetControl<CMToolButton>("btnVoucher");
            btnSummary = GetControl<CMToolButton>("btnSummary");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            unaccount = GetControl<Galbenia.Windows.Controls.Label>("unaccount");
            accounted = GetControl<Galbenia.Windows.Controls.Label>("accounted");
            edtBtype = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBtype");
            edtAtype = GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAtype");
            ddeMode = GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeMode");
            lblCondition = GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = GetControl<CMXWGrid>("grid");

            // The explicit cast throws InvalidCastException if Action is not a
            // CustomerThreeColDetailAction, which leaves every event unhooked.
            CustomerThreeColDetailAction action = (CustomerThreeColDetailAction)Action;
            // BtnRefreshClick is also attached to grid.RefreshMenuClick at the end, so the toolbar
            // button and the grid's refresh menu run the same code.
            btnRefresh.Click += action.BtnRefreshClick;
            btnVoucher.Click += action.btnVoucher_Click;
            btnSummary.Click += action.btnSummary_Click;
            btnHelp.Click += action.HClick;
            btnClose.Click += action.DoBtnCloseClick;
            edtBtype.SelectorSelected += action.DoSelectorSelected;
            edtAtype.SelectorSelected += action.DoSelectorSelected;
            ddeMode.Change += action.DoDropDownEditChange;
            // The cell and row rendering handlers are attached after every field above has been
            // assigned, so they can read any of these controls.
            grid.CellRendering += action.OnCellRendering;
            grid.RowRendering += action.OnRowRendering;
            grid.RowDoubleClick += action.OnRowDoubleClick;
            grid.RefreshMenuClick += action.BtnRefreshClick;
        }
    }
}
