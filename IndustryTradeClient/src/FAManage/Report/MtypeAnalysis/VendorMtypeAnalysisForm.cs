/*
 * Loads a vendor analysis report form's controls by name into fields. It connects the refresh
 * button, the close button and the grid's refresh menu to VendorMtypeAnalysisAction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
	public class VendorMtypeAnalysisForm : Form
	{
		internal CMToolPrintButton btnPrint;

		internal CMReportAction printAction;

		internal CMToolButton btnQuery;

		internal CMToolButton btnRefresh;

		internal CMToolButton btnHelp;

		internal CMToolButton btnClose;

		internal Label lblAtypePath;

		internal Label lblQueryDate;

		internal CMXWGrid grdMain;

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction()
		{
			// Each string must match the control's layout name exactly. The grid here is looked up
			// as grdMain.
			this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<CMReportAction>("printAction");
			this.btnQuery = base.GetControl<CMToolButton>("btnQuery");
			this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
			this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.lblAtypePath = base.GetControl<Label>("lblAtypePath");
			this.lblQueryDate = base.GetControl<Label>("lblQueryDate");
			this.grdMain = base.GetControl<CMXWGrid>("grdMain");
			// The cast throws InvalidCastException if the form was given an action of another
			// type.
			VendorMtypeAnalysisAction action = (VendorMtypeAnalysisAction)base.Action;
			// The toolbar refresh button and the grdMain refresh menu share BtnRefreshClick, so
			// both refresh the report the same way.
			this.btnRefresh.Click += new EventHandler(action.BtnRefreshClick);
			this.btnClose.Click += new EventHandler(action.DoBtnCloseClick);
			this.grdMain.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
		}
	}
}
