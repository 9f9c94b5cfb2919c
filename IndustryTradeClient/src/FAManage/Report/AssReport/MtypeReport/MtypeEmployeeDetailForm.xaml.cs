/*
 * Connects the controls of an employee detail report to its MtypeEmployeeDetailAction.
 * InitializeAction fills an internal field for every named control. It then subscribes the
 * action's BtnRefreshClick to both the refresh toolbar button and the grid's refresh menu, so the
 * two entry points behave the same.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
	public class MtypeEmployeeDetailForm : Galbenia.Windows.Controls.Form
	{
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnRefresh;
		internal CMToolButton gbtnViewVoucher;
		internal CMToolButton gbtnSummery;
		internal CMToolButton gbtnHelp;
		internal CMToolButton gbtnClose;
		internal CMTitleLable lblTitle;
		internal Galbenia.Windows.Controls.DropDownEdit edtViewType;
		internal Galbenia.Windows.Controls.DropDownEdit edtQueryType;
		internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal CMXWGrid mainGrid;

		protected override void InitializeAction()
		{
			// Of the controls looked up here, only btnRefresh and mainGrid receive a handler in
			// this method. The rest are only held in internal fields that other types in the same
			// assembly can reach.
			btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			printAction = base.GetControl<CMReportAction>("printAction");
			btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
			gbtnViewVoucher = base.GetControl<CMToolButton>("gbtnViewVoucher");
			gbtnSummery = base.GetControl<CMToolButton>("gbtnSummery");
			gbtnHelp = base.GetControl<CMToolButton>("gbtnHelp");
			gbtnClose = base.GetControl<CMToolButton>("gbtnClose");
			lblTitle = base.GetControl<CMTitleLable>("lblTitle");
			edtViewType = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtViewType");
			edtQueryType = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtQueryType");
			edtAtype = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtAtype");
			lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
			mainGrid = base.GetControl<CMXWGrid>("mainGrid");

            // The cast requires the form's Action to be a MtypeEmployeeDetailAction; any other
            // type throws InvalidCastException.
            MtypeEmployeeDetailAction action = (MtypeEmployeeDetailAction)base.Action;
            btnRefresh.Click += action.BtnRefreshClick;
            mainGrid.RefreshMenuClick += action.BtnRefreshClick;
		}
	}
}
