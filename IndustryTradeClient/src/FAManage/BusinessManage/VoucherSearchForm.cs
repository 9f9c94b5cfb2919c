/*
 * Connects a voucher search form's toolbar buttons, sort checkbox, grid and grid selection column
 * to handlers on VoucherSearchAction. Controls are fetched by name into fields first. Then the
 * action is taken from base.Action and each event is subscribed, so the form keeps only references
 * and the action holds the behaviour.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.FAManage.BusinessManage
{
	public class VoucherSearchForm : Form
	{
		internal CMToolPrintButton btnPrint;

		internal CMReportAction printAction;

		internal CMToolPrintButton btnPrintAll;

		internal CMReportAction printActionAll;

		internal CMToolButton btnQuery;

		internal CMToolButton btnRefresh;

		internal CMToolButton btnVoucher;

		internal CMToolButton btnRed;

		internal CMToolButton btnDelete;

		internal CMToolButton btnHelp;

		internal CMToolButton btnClose;

		internal CMCheckBox chkSortVoucherType;

		internal Label lblCondition;

		internal CMXWGrid grid;

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction()
		{
			this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<CMReportAction>("printAction");
			this.btnPrintAll = base.GetControl<CMToolPrintButton>("btnPrintAll");
			this.printActionAll = base.GetControl<CMReportAction>("printActionAll");
			this.btnQuery = base.GetControl<CMToolButton>("btnQuery");
			this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
			this.btnVoucher = base.GetControl<CMToolButton>("btnVoucher");
			this.btnRed = base.GetControl<CMToolButton>("btnRed");
			this.btnDelete = base.GetControl<CMToolButton>("btnDelete");
			this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.chkSortVoucherType = base.GetControl<CMCheckBox>("chkSortVoucherType");
			this.lblCondition = base.GetControl<Label>("lblCondition");
			this.grid = base.GetControl<CMXWGrid>("grid");
			// The selection column is needed only to subscribe its Change event, so it stays a
			// local. Its lookup key must match the layout's name for that column exactly.
			MultiSelectColumn multiSelectColumn = base.GetControl<MultiSelectColumn>("__卍grid卍multiSelectColumn1");
			// The cast throws InvalidCastException if base.Action is any other type, and it runs
			// before any handler is attached.
			VoucherSearchAction action = (VoucherSearchAction)base.Action;
			this.btnQuery.Click += new EventHandler(action.btnQueryClick);
			this.btnRefresh.Click += new EventHandler(action.btnRefreshClick);
			this.btnVoucher.Click += new EventHandler(action.btnVoucherClick);
			this.btnRed.Click += new EventHandler(action.btnRedClick);
			this.btnDelete.Click += new EventHandler(action.btnDeleteClick);
			this.btnHelp.Click += new EventHandler(action.btnHelpClick);
			this.btnClose.Click += new EventHandler(action.btnCloseClick);
			// Toggling the sort checkbox is caught through Click and sent to DoDataChange.
			this.chkSortVoucherType.Click += new EventHandler(action.DoDataChange);
			this.grid.RowDoubleClick += new EventHandler(action.OnRowDoubleClick);
			this.grid.BeforeDataBind += new EventHandler(action.DoBeforeDataBind);
			// Cell rendering uses the generic handler type, so OnCellRenderingAccount must take
			// DataGridCellRenderingEventArgs.
			this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.OnCellRenderingAccount);
			// The grid's refresh menu reuses btnRefreshClick, so it has the same effect as the
			// toolbar refresh button.
			this.grid.RefreshMenuClick += new EventHandler(action.btnRefreshClick);
			multiSelectColumn.Change += new EventHandler<ColumnChangeEventArgs>(action.DoSelectedChange);
		}
	}
}
