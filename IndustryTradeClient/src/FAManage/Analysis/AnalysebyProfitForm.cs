/*
 * Loads this profit report form's controls by name into fields. It then hands the condition,
 * settings, close and grid-reset events to AnalysebyProfitAction, keeping all logic in the action.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.FAManage.Analysis
{
	public class AnalysebyProfitForm : Form
	{
		internal CMToolPrintButton btnPrint;

		internal CMReportAction printAction;

		internal CMToolButton btnCond;

		internal CMToolButton btnSet;

		internal CMToolButton btnClose;

		internal Label label1;

		internal Label label2;

		internal CMXWGrid grid;

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void InitializeAction()
		{
			// The lookup strings must match the control names in the form's layout exactly.
			this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<CMReportAction>("printAction");
			this.btnCond = base.GetControl<CMToolButton>("btnCond");
			this.btnSet = base.GetControl<CMToolButton>("btnSet");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.label1 = base.GetControl<Label>("label1");
			this.label2 = base.GetControl<Label>("label2");
			this.grid = base.GetControl<CMXWGrid>("grid");
			// If the form is paired with any other action type, this cast throws
			// InvalidCastException before any event is subscribed.
			AnalysebyProfitAction action = (AnalysebyProfitAction)base.Action;
			this.btnCond.Click += new EventHandler(action.btnCond_Click);
			this.btnSet.Click += new EventHandler(action.btnSet_Click);
			this.btnClose.Click += new EventHandler(action.DoBtnCloseClick);
			this.grid.AfterReset += new EventHandler(action.gridAfterReset);
		}
	}
}
