/*
 * Declares the controls of a report form on the Galbenia Form base: a hidden queryParams field, a
 * print button with its report action, query-condition, refresh, bill-view and close toolbar
 * buttons, a title label, a condition label and a grid.
 */
namespace IndustryTradeClient.StockManage.Report
{
	using Galbenia.Windows.Controls;
	using Galbenia.Windows;

	public class StockNumberDetailForm : Galbenia.Windows.Controls.Form
	{
		#region Control Variables
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBillView;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		/// <summary>
		/// The title label is named lblTitle here but lbTitle in the workshop material form, so
		/// code moved between the two must use the matching name.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;
		internal Galbenia.Windows.Controls.Label lblCondition;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
		#endregion
	}
}
