/*
 * Binds this window's controls to typed fields and routes their events to
 * EmployeeAtypeBalanceAction. InitializeAction first fetches every control by its markup name,
 * then casts the form's Action and subscribes that action's handlers, so all lookups finish before
 * any subscription touches a field. The toolbar refresh button and the grid's refresh menu share
 * one handler, so both paths behave the same. queryParams, btnPrint, printAction and lblCondition
 * are fetched but get no handler here.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    public class EmployeeAtypeBalanceForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnDetail;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CheckBox chkFilterZero;
        internal DropDownEdit ddeMode;
        internal XWSelectorEdit edtEtype;
        internal Label lblCondition;
        internal CMXWGrid grid;

        #region "Constructor"

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQuery = this.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnDetail = this.GetControl<CMToolButton>("btnDetail");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.chkFilterZero = this.GetControl<CheckBox>("chkFilterZero");
            this.ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            this.edtEtype = this.GetControl<XWSelectorEdit>("edtEtype");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The direct cast throws InvalidCastException if the form's Action is any other type,
            // so this form only works when paired with an EmployeeAtypeBalanceAction; every
            // handler below comes from that one instance.
            EmployeeAtypeBalanceAction action = (EmployeeAtypeBalanceAction)(this.Action);
            this.btnQuery.Click += new System.EventHandler(action.DoBtnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnDetail.Click += new System.EventHandler(action.DoBtnDetailClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.chkFilterZero.Click += new System.EventHandler(action.DoCheckBoxClick);
            this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
            this.edtEtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectorSelected);
            // CellRendering hands each grid cell to the action as it is drawn; besides the refresh
            // menu it is the only grid event wired here.
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }

        #endregion
    }
}
