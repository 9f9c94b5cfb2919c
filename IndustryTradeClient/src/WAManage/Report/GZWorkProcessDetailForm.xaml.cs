/*
 * Report window whose body declares controls only: a hidden query field, a print button with its
 * report action, three toolbar buttons, a condition label and a grid, none assigned in this class.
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
	public class GZWorkProcessDetailForm : Form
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
