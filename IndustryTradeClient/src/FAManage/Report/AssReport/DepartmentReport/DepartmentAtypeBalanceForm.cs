/*
 * Wires the department balance report window's toolbar buttons, filter controls and grid to a
 * DepartmentAtypeBalanceAction. Controls are resolved by name first; base.Action is then cast and
 * the handlers attached. No Loaded handler is attached here, so nothing in this wiring runs a
 * query when the window opens. The refresh button and the grid's refresh menu share
 * BtnRefreshClick.
 */
namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;

    public class DepartmentAtypeBalanceForm : Form
    {
        /// <summary>
        /// These fields are null until InitializeAction fills them.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox chkFilterZero;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Galbenia.Windows.Controls.DropDownEdit ddeMode;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDtype;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMXWGrid grid;
        internal CMReportAction printAction;
        /// <summary>
        /// queryParams is only fetched into a field; no handler is attached to it here.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnDetail = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetail");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.chkFilterZero = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkFilterZero");
            this.ddeMode = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeMode");
            this.edtDtype = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDtype");
            this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // A base.Action of another type makes this cast throw InvalidCastException, and then
            // none of the handlers below are attached.
            DepartmentAtypeBalanceAction action = (DepartmentAtypeBalanceAction) base.Action;
            this.btnQuery.Click += new EventHandler(action.DoBtnQueryClick);
            this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            this.btnDetail.Click += new EventHandler(action.DoBtnDetailClick);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.DoBtnCloseClick);
            // The zero filter check box is wired on Click, while the mode drop-down is wired on
            // Change.
            this.chkFilterZero.Click += new EventHandler(action.DoCheckBoxClick);
            this.ddeMode.Change += new EventHandler(action.DoDropDownEditChange);
            // edtDtype is wired only on SelectorSelected and has no Change handler, so edits that
            // do not raise that event reach no handler here.
            this.edtDtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            // This shares BtnRefreshClick with btnRefresh, so both refresh paths behave the same.
            this.grid.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
        }
    }
}
