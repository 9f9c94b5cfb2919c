using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report {
	public class PTypeEstimatePriceDetailForm : Form {
		internal HiddenField queryParams;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnCallBill;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal Label lblCondition;
		internal Label lblname;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;
	}
}
