using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CMControls = Grasp.IndustryTrade.Controls.CMControls;
using CommonClient;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    public partial class DepartmentAtypeDetailForm : Form
    {
        #region control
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
        internal XWSelectorEdit edtDtype;
        internal Label lblCondition;
        internal CMControls.CMXWGrid grid;
        #endregion

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnVoucher = GetControl<CMToolButton>("btnVoucher");
            btnSummary = GetControl<CMToolButton>("btnSummary");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            unaccount = GetControl<Label>("unaccount");
            accounted = GetControl<Label>("accounted");
            ddeMode = GetControl<DropDownEdit>("ddeMode");
            edtDtype = GetControl<XWSelectorEdit>("edtDtype");
            lblCondition = GetControl<Label>("lblCondition");
            grid = GetControl<CMControls.CMXWGrid>("grid");
            DepartmentAtypeDetailAction action = (DepartmentAtypeDetailAction)Action;
            btnRefresh.Click += action.BtnRefreshClick;
            btnVoucher.Click += action.btnVoucher_Click;
            btnSummary.Click += action.btnSummary_Click;
            btnHelp.Click += action.HClick;
            btnClose.Click += action.DoBtnCloseClick;
            ddeMode.Change += action.DoDropDownEditChange;
            edtDtype.SelectorSelected += action.DoSelectorSelected;
            grid.CellRendering += action.OnCellRendering;
            grid.RowRendering += action.OnRowRendering;
            grid.RowDoubleClick += action.OnRowDoubleClick;
            grid.RefreshMenuClick += action.BtnRefreshClick;
        }
    }
}
