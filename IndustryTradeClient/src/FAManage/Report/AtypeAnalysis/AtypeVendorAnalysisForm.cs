/*
 * Attaches an analysis report form's query, refresh, help and close buttons, and its grid
 * rendering and refresh-menu events, to AtypeVendorAnalysisAction. Every named control, including
 * the title label, is loaded into a field first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.FAManage.Report.AtypeAnalysis
{
	public class AtypeVendorAnalysisForm : Form
	{
		internal CMToolPrintButton btnPrint;

		internal CMReportAction printAction;

		internal CMToolButton btnQuery;

		internal CMToolButton btnRefresh;

		internal CMToolButton btnHelp;

		internal CMToolButton btnClose;

		internal CMTitleLable lblTitle;

		internal Label lblCondition;

		internal CMXWGrid grid;

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction()
		{
			// The strings must match the control names in the layout, or the fields will not refer
			// to the intended controls.
			this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<CMReportAction>("printAction");
			this.btnQuery = base.GetControl<CMToolButton>("btnQuery");
			this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
			this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.lblTitle = base.GetControl<CMTitleLable>("lblTitle");
			this.lblCondition = base.GetControl<Label>("lblCondition");
			this.grid = base.GetControl<CMXWGrid>("grid");
			// The cast fails with InvalidCastException unless base.Action is an
			// AtypeVendorAnalysisAction.
			AtypeVendorAnalysisAction action = (AtypeVendorAnalysisAction)base.Action;
			this.btnQuery.Click += new EventHandler(action.btnQueryClick);
			this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
			this.btnHelp.Click += new EventHandler(action.btnHelpClick);
			this.btnClose.Click += new EventHandler(action.btnCloseClick);
			// Cell and row rendering each get their own handler on the action.
			this.grid.CellRendering += new EventHandler<DataGridCellRenderingEventArgs>(action.gridCellRendering);
			this.grid.RowRendering += new EventHandler<DataGridRowRenderingEventArgs>(action.gridRowRendering);
			// The grid's refresh menu and btnRefresh share BtnRefreshClick, so both run the same
			// refresh.
			this.grid.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
		}
	}
}
