/*
 * Declares the controls of an allocation-detail report form: a hidden query-parameter field,
 * print, query, refresh, view, cost, help and close buttons, a condition label, grid tools and a
 * grid.
 */
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.StockManage.Report
{
	public class AllocationDetailForm : Form
	{
		internal HiddenField queryParams;

		internal CMToolPrintButton btnPrint;

		internal CMReportAction printAction;

		internal CMToolButton btnQueryCond;

		internal CMToolButton btnRefresh;

		internal CMToolButton btnView;

		internal CMToolButton BtnCostCaculate;

		internal CMToolButton btnHelp;

		internal CMToolButton btnClose;

		internal Label lblCondition;

		internal CMGridOperationTools GridOperation;

		internal CMXWGrid grid;
	}
}
