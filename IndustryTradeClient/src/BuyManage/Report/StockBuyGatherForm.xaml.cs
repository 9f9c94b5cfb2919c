/*
 * Report window whose class body only declares its controls as internal fields: two hidden fields,
 * a print button with its report action, eight toolbar buttons, a show-all check box, two labels
 * and a grid with its operation tools. None of them is assigned or wired inside this class.
 */
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa;

namespace IndustryTradeClient.BuyManage.Report
{
	/// <summary>
	/// 报表窗口
	/// </summary>
	public class StockBuyGatherForm : Form
	{
		internal HiddenField queryParams;
		internal HiddenField IsShowDetail;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnPreLevel;
		internal CMToolButton btnListView;
		internal CMToolButton btnQueryByPType;
		internal CMToolButton btnDetailView;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal CheckBox ckbShowAllType;
		internal Label lblCondition;
		internal Label lblname;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;
	}
}
