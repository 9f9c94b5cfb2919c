/*
 * Wires a customer detail report form. The toolbar buttons, a selector edit, a mode drop-down and
 * the grid's rendering, double-click and refresh-menu events each go to a
 * CustomerAtypeDetailAction method. The name lookups fill every field before the subscriptions
 * below use them. queryParams, the labels and the print pair are only stored in fields here, with
 * no events attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
	public class CustomerAtypeDetailForm : Form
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

		internal XWSelectorEdit edtBtype;

		internal DropDownEdit ddeMode;

		internal Label lblCondition;

		internal CMXWGrid grid;

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction()
		{
			this.queryParams = base.GetControl<HiddenField>("queryParams");
			this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<CMReportAction>("printAction");
			this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
			this.btnVoucher = base.GetControl<CMToolButton>("btnVoucher");
			this.btnSummary = base.GetControl<CMToolButton>("btnSummary");
			this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.unaccount = base.GetControl<Label>("unaccount");
			this.accounted = base.GetControl<Label>("accounted");
			this.edtBtype = base.GetControl<XWSelectorEdit>("edtBtype");
			this.ddeMode = base.GetControl<DropDownEdit>("ddeMode");
			this.lblCondition = base.GetControl<Label>("lblCondition");
			this.grid = base.GetControl<CMXWGrid>("grid");
			// With an action of another type this cast throws InvalidCastException, and none of
			// the handlers below are attached.
			CustomerAtypeDetailAction action = (CustomerAtypeDetailAction)base.Action;
			this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
			this.btnVoucher.Click += new EventHandler(action.btnVoucher_Click);
			this.btnSummary.Click += new EventHandler(action.btnSummary_Click);
			this.btnHelp.Click += new EventHandler(action.HClick);
			this.btnClose.Click += new EventHandler(action.DoBtnCloseClick);
			// Selecting in the selector raises SelectorSelected with SelectorSelectedEventArgs,
			// while the drop-down raises a plain Change, so each event has its own handler.
			this.edtBtype.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoSelectorSelected);
			this.ddeMode.Change += new EventHandler(action.DoDropDownEditChange);
			// Cell and row rendering are separate hooks, handled by two different action methods.
			this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRendering);
			this.grid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(action.OnRowRendering);
			this.grid.RowDoubleClick += new EventHandler(action.OnRowDoubleClick);
			// The grid's refresh menu shares BtnRefreshClick with the toolbar refresh button.
			this.grid.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
		}
	}
}
