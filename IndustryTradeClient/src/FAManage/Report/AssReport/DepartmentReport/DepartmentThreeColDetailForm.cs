/*
 * Binds the department three-column detail report form to DepartmentThreeColDetailAction.
 * InitializeAction first looks up every control the attributes declare, by name and type, into
 * internal fields. It then casts the form's Action and routes toolbar clicks, the ddeMode change,
 * both selector edits and the grid's rendering, double-click and refresh-menu events to that
 * action. The field lookups must come first: each subscription dereferences a field, and a field
 * still null at that point would throw NullReferenceException. The form itself keeps no state
 * beyond the control references.
 */
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using System;
using IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// The attribute list names the same fifteen controls, with the same types, that
    /// InitializeAction fetches. Adding a control means adding both an attribute and a GetControl
    /// line with a matching name.
    /// </summary>
    [XmlPersistId("2dfdf0fd-40ea-4fc2-a009-abbeaef7a6ec")]
    [RequireControl(typeof(HiddenField), "queryParams")]
    [RequireControl(typeof(CMToolPrintButton), "btnPrint")]
    [RequireControl(typeof(CMReportAction), "printAction")]
    [RequireControl(typeof(CMToolButton), "btnRefresh")]
    [RequireControl(typeof(CMToolButton), "btnVoucher")]
    [RequireControl(typeof(CMToolButton), "btnSummary")]
    [RequireControl(typeof(CMToolButton), "btnHelp")]
    [RequireControl(typeof(CMToolButton), "btnClose")]
    [RequireControl(typeof(Label), "unaccount")]
    [RequireControl(typeof(Label), "accounted")]
    [RequireControl(typeof(DropDownEdit), "ddeMode")]
    [RequireControl(typeof(XWSelectorEdit), "edtDtype")]
    [RequireControl(typeof(XWSelectorEdit), "edtAtype")]
    [RequireControl(typeof(Label), "lblCondition")]
    [RequireControl(typeof(CMXWGrid), "grid")]
    public class DepartmentThreeColDetailForm : Form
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
        internal XWSelectorEdit edtDtype;
        internal XWSelectorEdit edtAtype;
        internal Label lblCondition;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            // printAction and btnPrint are fetched but get no handler here, so wiring them to each
            // other is left to the controls or to the action.
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnVoucher = this.GetControl<CMToolButton>("btnVoucher");
            this.btnSummary = this.GetControl<CMToolButton>("btnSummary");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.unaccount = this.GetControl<Label>("unaccount");
            this.accounted = this.GetControl<Label>("accounted");
            this.ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            this.edtDtype = this.GetControl<XWSelectorEdit>("edtDtype");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<CMXWGrid>("grid");

            // If Action is not a DepartmentThreeColDetailAction, the cast throws before any
            // handler is attached.
            DepartmentThreeColDetailAction action = (DepartmentThreeColDetailAction)this.Action;
            // The same BtnRefreshClick serves the toolbar button and, further down, the grid's
            // refresh menu, so both paths run one refresh routine.
            this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            this.btnVoucher.Click += new EventHandler(action.btnVoucher_Click);
            this.btnSummary.Click += new EventHandler(action.btnSummary_Click);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.DoBtnCloseClick);
            this.ddeMode.Change += new EventHandler(action.DoDropDownEditChange);
            // Both selector edits share one DoSelectorSelected handler. To tell edtDtype from
            // edtAtype, the handler has to inspect its sender.
            this.edtDtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.edtAtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoSelectorSelected);
            // Cell and row rendering are separate events on the grid, each with its own handler
            // and event-args type.
            this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(action.OnRowRendering);
            // A double-click on a grid row goes to OnRowDoubleClick with plain EventArgs, so the
            // handler gets no row in its arguments.
            this.grid.RowDoubleClick += new EventHandler(action.OnRowDoubleClick);
            this.grid.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
        }
    }
}
