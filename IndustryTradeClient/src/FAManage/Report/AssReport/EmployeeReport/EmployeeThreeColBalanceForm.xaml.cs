/*
 * Wires a report form to EmployeeThreeColBalanceAction. InitializeAction stores thirteen controls
 * and subscribes handlers to buttons, a drop-down, two selector edits and the grid. Refresh has
 * two entry points, the toolbar button and the grid's refresh menu, and both go to
 * BtnRefreshClick. The two selector edits share DoSelectorSelected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using IndustryTradeClient.FAManage.Report;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    public class EmployeeThreeColBalanceForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnDetail;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal DropDownEdit ddeMode;
        internal XWSelectorEdit edtEtype;
        internal XWSelectorEdit edtAtype;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            // queryParams, btnPrint, printAction and lblCondition are looked up and stored, but
            // they get no handler in this method.
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQuery = this.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnDetail = this.GetControl<CMToolButton>("btnDetail");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            this.edtEtype = this.GetControl<XWSelectorEdit>("edtEtype");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The explicit cast throws InvalidCastException if Action is of any other type, before
            // any handler is attached.
            IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport.EmployeeThreeColBalanceAction action = (IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport.EmployeeThreeColBalanceAction)this.Action;
            this.btnQuery.Click += action.DoBtnQueryClick;
            this.btnRefresh.Click += action.BtnRefreshClick;
            this.btnDetail.Click += action.DoBtnDetailClick;
            this.btnHelp.Click += action.HClick;
            this.btnClose.Click += action.DoBtnCloseClick;
            this.ddeMode.Change += action.DoDropDownEditChange;
            // edtEtype and edtAtype share one handler, so DoSelectorSelected runs for a selection
            // in either edit.
            this.edtEtype.SelectorSelected += action.DoSelectorSelected;
            this.edtAtype.SelectorSelected += action.DoSelectorSelected;
            // The grid's CellRendering goes to OnCellRendering, and its RefreshMenuClick reuses
            // the same BtnRefreshClick handler as the toolbar button.
            this.grid.CellRendering += action.OnCellRendering;
            this.grid.RefreshMenuClick += action.BtnRefreshClick;
        }
    }
}
