/*
 * Wires a report toolbar form. It looks up the print button, the print action, four tool buttons,
 * a condition label and the grid by name. It then casts base.Action to AdjustmentReportAction and
 * attaches click handlers for query condition, refresh, help and close.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 调账报告单
    /// </summary>
    public class AdjustmentReportForm : Form
    {
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal Label lblCondition;
		internal CMXWGrid grid;
		protected override void InitializeAction()
		{
			// btnPrint, printAction, lblCondition and grid are only stored, and this method
			// attaches no handler to them.
			this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
			this.printAction = base.GetControl<CMReportAction>("printAction");
			this.btnQueryCond = base.GetControl<CMToolButton>("btnQueryCond");
			this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
			this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
			this.btnClose = base.GetControl<CMToolButton>("btnClose");
			this.lblCondition = base.GetControl<Label>("lblCondition");
			this.grid = base.GetControl<CMXWGrid>("grid");
			// The explicit cast fails with InvalidCastException on any other action type before a
			// single handler is attached.
			AdjustmentReportAction adjustmentReportAction = (AdjustmentReportAction)base.Action;
			this.btnQueryCond.Click += new System.EventHandler(adjustmentReportAction.DoBtnQueryConditonClick);
			this.btnRefresh.Click += new System.EventHandler(adjustmentReportAction.DoBtnRefreshData);
			this.btnHelp.Click += new System.EventHandler(adjustmentReportAction.DobtnHelpClick);
			this.btnClose.Click += new System.EventHandler(adjustmentReportAction.DoBtnCloseClick);
		}
    }
}
