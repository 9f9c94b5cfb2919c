using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.Report {
	public class CTypeComeAndGoDetailForm : Form {
		internal HiddenField queryParams;
		internal HiddenField IsGM;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnCallBill;
		internal CMToolButton btnClose;
		internal Label lblCondition;
		internal Label lblname;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;
	}
}
