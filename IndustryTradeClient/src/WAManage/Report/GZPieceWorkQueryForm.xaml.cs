/*
 * Report window that only declares its controls: a hidden query field, a print button and report
 * action, query, help and close buttons, a condition label and a grid. None is assigned here.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WAManage.Report
{
	/// <summary>
	/// 报表窗口
	/// </summary>
	public class GZPieceWorkQueryForm : Form
    {
		internal HiddenField queryParams;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal Label lblCondition;
		internal CMXWGrid grid;
	}
}
