/*
 * Report window whose class body only declares controls, with nothing assigned here: a hidden
 * query field, a print button with its report action, five toolbar buttons, a title label, a
 * condition label and a grid with operation tools.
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
	public class IniGoodsStocksComDetailForm : Form
    {
		internal HiddenField queryParams;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnView;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal CMTitleLable lbTitle;
		internal Label lblCondition;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;
	}
}
