/*
 * Binds the employee detail report form to AtypeEmployeeDetailAction. InitializeAction looks up
 * fourteen named controls into internal fields. It then casts the form's Action and attaches that
 * action's handlers to the toolbar buttons, the ddeMode drop-down, the single edtAtype selector
 * and the grid. Every event the form raises ends up in that one action instance. The lookups have
 * to finish before the += lines, which dereference the fields.
 */
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using System;
using IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// Each RequireControl entry here has a matching GetControl call below, with the same name and
    /// type.
    /// </summary>
    [XmlPersistId("fab6836d-4e36-4f7a-88ef-84e7a6920199")]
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
    [RequireControl(typeof(XWSelectorEdit), "edtAtype")]
    [RequireControl(typeof(Label), "lblCondition")]
    [RequireControl(typeof(CMXWGrid), "grid")]
    public class AtypeEmployeeDetailForm : Form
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
        internal XWSelectorEdit edtAtype;
        internal Label lblCondition;
        internal CMXWGrid grid;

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
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            // The grid is fetched last, but order among the lookups does not matter: they are
            // independent. Only the subscription block needs them all done.
            this.grid = this.GetControl<CMXWGrid>("grid");

            // The cast fails with InvalidCastException unless the form was built with an
            // AtypeEmployeeDetailAction.
            AtypeEmployeeDetailAction action = (AtypeEmployeeDetailAction)this.Action;
            // BtnRefreshClick is attached here and again to grid.RefreshMenuClick, so the toolbar
            // and the grid menu trigger the same refresh.
            this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
            this.btnVoucher.Click += new EventHandler(action.btnVoucher_Click);
            this.btnSummary.Click += new EventHandler(action.btnSummary_Click);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.DoBtnCloseClick);
            this.ddeMode.Change += new EventHandler(action.DoDropDownEditChange);
            // Only one selector edit exists on this form. Its selection still goes through the
            // generic DoSelectorSelected, with SelectorSelectedEventArgs.
            this.edtAtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoSelectorSelected);
            // The grid's rendering hooks let the action adjust cells and rows as they are drawn.
            // OnRowDoubleClick receives plain EventArgs.
            this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(action.OnRowRendering);
            this.grid.RowDoubleClick += new EventHandler(action.OnRowDoubleClick);
            this.grid.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
        }
    }
}
