using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report {
	public class StockEstimatePriceGatherForm : Form {
		internal HiddenField queryParams;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnPreLevel;
		internal CMToolButton btnDetailView;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal CMToolButton btnListView;
		internal Label lblCondition;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;
	}
}
