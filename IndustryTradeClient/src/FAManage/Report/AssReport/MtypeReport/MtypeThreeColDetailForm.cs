/*
 * Binds the report form's named controls to typed fields with GetControl and then wires their
 * events to handlers on the form's Action, cast to MtypeThreeColDetailAction. The form holds no
 * logic of its own: button clicks, the mode drop-down change, the two selector picks and the
 * grid's rendering, double-click and refresh events are all handled by that action object.
 * InitializeAction must finish its lookups before any subscription, and it relies on Action
 * already being set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeThreeColDetailForm : Galbenia.Windows.Controls.Form
    {

        private HiddenField queryParams;
        private CMToolPrintButton btnPrint;
        private CMReportAction printAction;
        private CMToolButton btnRefresh;
        private CMToolButton btnVoucher;
        private CMToolButton btnSummary;
        private CMToolButton btnHelp;
        private CMToolButton btnClose;
        /// <summary>
        /// These five controls are internal, so other types in the same assembly can reach them;
        /// the remaining fields stay private to the form.
        /// </summary>
        internal Galbenia.Windows.Controls.Label unaccount;
        internal Galbenia.Windows.Controls.Label accounted;
        internal DropDownEdit ddeMode;
        internal XWSelectorEdit edtMtype;
        internal XWSelectorEdit edtAtype;

        private Galbenia.Windows.Controls.Label lblCondition;
        private CMXWGrid grid;

		/// <summary>
		/// 初始化界面
		/// </summary>
		protected override void InitializeAction() {
            // Every lookup runs before the subscriptions below, because each += dereferences a
            // field and would throw NullReferenceException if that field were still null.
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnVoucher = GetControl<CMToolButton>("btnVoucher");
            btnSummary = GetControl<CMToolButton>("btnSummary");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            unaccount = GetControl<Galbenia.Windows.Controls.Label>("unaccount");
            accounted = GetControl<Galbenia.Windows.Controls.Label>("accounted");
            ddeMode = GetControl<DropDownEdit>("ddeMode");
            edtMtype = GetControl<XWSelectorEdit>("edtMtype");
            edtAtype = GetControl<XWSelectorEdit>("edtAtype");
            lblCondition = GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException when Action is any other type, so this form
            // works only when paired with MtypeThreeColDetailAction.
            MtypeThreeColDetailAction action = (MtypeThreeColDetailAction)Action;
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnVoucher.Click += new System.EventHandler(action.btnVoucher_Click);
            this.btnSummary.Click += new System.EventHandler(action.btnSummary_Click);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
            this.edtMtype.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(action.edtMtype_DoSelectorSelected);
            this.edtAtype.SelectorSelected += new System.EventHandler<SelectorSelectedEventArgs>(action.edtAtype_DoSelectorSelected);
            this.grid.CellRendering += new System.EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
            this.grid.RowRendering += new System.EventHandler<DataGridRowRenderingEventArgs>(action.OnRowRendering);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDoubleClick);
            // The grid's refresh menu reuses the toolbar refresh handler, so both entry points run
            // the same refresh.
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
    }
}
