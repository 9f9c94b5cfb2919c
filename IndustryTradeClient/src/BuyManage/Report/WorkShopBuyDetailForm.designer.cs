using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report {
	public class WorkShopBuyDetailForm : Form {
		internal HiddenField queryParams;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnPre;
		internal CMToolButton btnBillConfig;
		internal CMToolButton btnCallBill;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal CMTitleLable lblname;
		internal CheckBox cbkgather;
		internal Label lblCondition;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;
		internal CMXWGrid grid2;
	}
}
