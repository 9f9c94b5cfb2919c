/*
 * Hooks up an employee analysis report form to its MtypeEmployeeAnalysisAction. InitializeAction
 * resolves the named controls into internal fields and casts the form's Action. It then routes the
 * refresh button and the grid's refresh menu to the same BtnRefreshClick, and the close button to
 * DoBtnCloseClick.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
	public class MtypeEmployeeAnalysisForm : Galbenia.Windows.Controls.Form
	{
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQuery;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal Galbenia.Windows.Controls.Label lblAtypePath;
		internal Galbenia.Windows.Controls.Label lblQueryDate;
		internal CMXWGrid grdMain;

		protected override void InitializeAction()
		{
            btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<CMReportAction>("printAction");
            btnQuery = base.GetControl<CMToolButton>("btnQuery");
            btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
            btnHelp = base.GetControl<CMToolButton>("btnHelp");
            btnClose = base.GetControl<CMToolButton>("btnClose");
            lblAtypePath = base.GetControl<Galbenia.Windows.Controls.Label>("lblAtypePath");
            lblQueryDate = base.GetControl<Galbenia.Windows.Controls.Label>("lblQueryDate");
            grdMain = base.GetControl<CMXWGrid>("grdMain");

            // The cast throws InvalidCastException when Action is of another type. The query, help
            // and print buttons and the two labels get no handler here.
            MtypeEmployeeAnalysisAction action = (MtypeEmployeeAnalysisAction)base.Action;
            btnRefresh.Click += action.BtnRefreshClick;
            btnClose.Click += action.DoBtnCloseClick;
            grdMain.RefreshMenuClick += action.BtnRefreshClick;
		}
	}
}
