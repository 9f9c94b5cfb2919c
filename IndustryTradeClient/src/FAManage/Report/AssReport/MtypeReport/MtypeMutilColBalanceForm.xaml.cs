/*
 * Wires the multi-column balance report form to MtypeMutilColBalanceAction. InitializeAction binds
 * the toolbar buttons, two selector editors, condition label and grid by name. It then routes the
 * toolbar clicks, the first selector's choice and the grid's rendering, double-click and
 * refresh-menu events to the action. The print button and its report action are fetched but get no
 * handler here, and the second selector has no SelectorSelected subscription. Every field must be
 * bound before its event is subscribed, or the += would throw NullReferenceException.
 */
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeMutilColBalanceForm : Form
    {
        internal HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnVoucher;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal XWSelectorEdit edtMtype;
        internal XWSelectorEdit edtAtype;
        internal Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnVoucher = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnVoucher");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.edtMtype = this.GetControl<XWSelectorEdit>("edtMtype");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");

            // The explicit cast makes a form built with any other action type fail here with
            // InvalidCastException, before any handler is attached.
            MtypeMutilColBalanceAction CurrentAction = ((MtypeMutilColBalanceAction)(this.Action));
            this.btnQuery.Click += new System.EventHandler(CurrentAction.DoBtnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(CurrentAction.BtnRefreshClick);
            this.btnVoucher.Click += new System.EventHandler(CurrentAction.btnVoucher_Click);
            this.btnHelp.Click += new System.EventHandler(CurrentAction.HClick);
            this.btnClose.Click += new System.EventHandler(CurrentAction.DoBtnCloseClick);
            // Only edtMtype reports selections to the action. edtAtype gets no such subscription,
            // so choosing in it triggers no handler from this form.
            this.edtMtype.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(CurrentAction.DoSelectorSelected);
            // Cell and row rendering use the generic EventHandler with the grid's own argument
            // classes, unlike the plain click handlers.
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(CurrentAction.OnCellRendering);
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(CurrentAction.OnSelfRowRendering);
            this.grid.RowDoubleClick += new System.EventHandler(CurrentAction.OnRowDoubleClick);
            // The grid's refresh menu shares BtnRefreshClick with the toolbar refresh button. Both
            // paths run the same handler, so any change to it affects both.
            this.grid.RefreshMenuClick += new System.EventHandler(CurrentAction.BtnRefreshClick);
        }
    }
}
