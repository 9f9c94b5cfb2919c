/*
 * Declares the controls of a report form on the Galbenia Form base: a hidden queryParams field, a
 * print button with its report action, query-condition, refresh, btnCallBill and close toolbar
 * buttons, a condition label, and a grid with operation tools.
 */
namespace IndustryTradeClient.StockManage.Report
{
	using Galbenia.Windows.Controls;
	using Galbenia.Windows;

	public class StockBatchNumberQuantityListForm : Galbenia.Windows.Controls.Form
	{
		#region Control Variables
		internal Galbenia.Windows.Controls.HiddenField queryParams;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
		internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
		internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
		internal Galbenia.Windows.Controls.Label lblCondition;
		/// <summary>
		/// Unlike the other report forms shown, this one has a CMGridOperationTools control,
		/// declared just ahead of the grid, and no title label.
		/// </summary>
		internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
		#endregion
	}
}
