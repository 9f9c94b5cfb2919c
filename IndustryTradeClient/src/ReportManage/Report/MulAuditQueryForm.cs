/*
 * Declares typed fields for a report form: a hidden query field, print button and action, five
 * toolbar buttons, a condition label, grid tools and three grids. It has no InitializeAction
 * override, so nothing in this class assigns these fields or subscribes events.
 */
using System.ServiceModel;

namespace IndustryTradeClient.ReportManage.Report
{
	public class MulAuditQueryForm : Galbenia.Windows.Controls.Form
	{
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
		/// <summary>
		/// LevealGrid and DetailGrid sit beside grid as separate CMXWGrid fields, and this class
		/// assigns none of the three.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid LevealGrid;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid DetailGrid;
	}
}
