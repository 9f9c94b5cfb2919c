/*
 * Binds the vendor balance report form to VendorAtypeBalanceAction. InitializeAction looks up the
 * thirteen attribute-declared controls into internal fields. It then casts the form's Action and
 * subscribes that action's methods to five toolbar buttons, the edtBtype selector, the
 * chkFilterZero check box, the ddeMode drop-down and two grid events. All user input on the form
 * funnels into that single action instance. The subscriptions depend on the fields already being
 * set, so the lookup block must stay first.
 */
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using System;
using IndustryTradeClient.FAManage.Report.AssReport.VendorReport;
using IndustryTradeClient.FAManage.Report.AtypeAnalysis;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    /// <summary>
    /// The attribute list and the GetControl calls name the same controls with the same types. Keep
    /// the two in step when a control is added or renamed.
    /// </summary>
    [XmlPersistId("7fb8ce78-2b19-43ae-ad09-a73eac9195d9")]
    [RequireControl(typeof(HiddenField), "queryParams")]
    [RequireControl(typeof(CMToolPrintButton), "btnPrint")]
    [RequireControl(typeof(CMReportAction), "printAction")]
    [RequireControl(typeof(CMToolButton), "btnQuery")]
    [RequireControl(typeof(CMToolButton), "btnRefresh")]
    [RequireControl(typeof(CMToolButton), "btnDetail")]
    [RequireControl(typeof(CMToolButton), "btnHelp")]
    [RequireControl(typeof(CMToolButton), "btnClose")]
    [RequireControl(typeof(XWSelectorEdit), "edtBtype")]
    [RequireControl(typeof(CheckBox), "chkFilterZero")]
    [RequireControl(typeof(DropDownEdit), "ddeMode")]
    [RequireControl(typeof(Label), "lblCondition")]
    [RequireControl(typeof(CMXWGrid), "grid")]
    public class VendorAtypeBalanceForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnDetail;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal XWSelectorEdit edtBtype;
        internal CheckBox chkFilterZero;
        internal DropDownEdit ddeMode;
        internal Label lblCondition;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            // printAction and btnPrint are fetched but not subscribed here.
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQuery = this.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnDetail = this.GetControl<CMToolButton>("btnDetail");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.edtBtype = this.GetControl<XWSelectorEdit>("edtBtype");
            this.chkFilterZero = this.GetControl<CheckBox>("chkFilterZero");
            this.ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<CMXWGrid>("grid");

            // The cast throws InvalidCastException unless Action really is a
            // VendorAtypeBalanceAction.
            VendorAtypeBalanceAction action = (VendorAtypeBalanceAction)this.Action;
            // Query, refresh and detail are three separate handlers. Refresh is also reached from
            // the grid's menu.
            this.btnQuery.Click += new EventHandler(action.DoBtnQueryClick);
            this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            this.btnDetail.Click += new EventHandler(action.DoBtnDetailClick);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.DoBtnCloseClick);
            this.edtBtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoSelectorSelected);
            // The check box is hooked on Click, not on a change event, so DoCheckBoxClick fires
            // for each click.
            this.chkFilterZero.Click += new EventHandler(action.DoCheckBoxClick);
            this.ddeMode.Change += new EventHandler(action.DoDropDownEditChange);
            // Only cell rendering is hooked on this grid. No row rendering or double-click handler
            // is attached here.
            this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            // Shares BtnRefreshClick with btnRefresh, so the grid menu and the toolbar refresh the
            // same way.
            this.grid.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
        }
    }
}
