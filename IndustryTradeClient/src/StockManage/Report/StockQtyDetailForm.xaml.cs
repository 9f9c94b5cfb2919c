/*
 * Report window whose class body only declares controls, with none assigned here: a hidden query
 * field, a print button and report action, five toolbar buttons including btnCallBill, a title, a
 * condition label and a grid with its operation tools.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
	/// <summary>
	/// 报表窗口
	/// </summary>
	public class StockQtyDetailForm : Form
    {
		internal HiddenField queryParams;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnCallBill;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal CMTitleLable title;
		internal Label lblCondition;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;
	}
}
