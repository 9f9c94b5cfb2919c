using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.Report {
	public class CTypeComeAndGoDetailForm : Form {
		[Control]
		internal HiddenField queryParams;
		[Control]
		internal HiddenField IsGM;
		[Control]
		internal CMToolPrintButton btnPrint;
		[Control]
		internal CMReportAction printAction;
		[Control]
		internal CMToolButton btnQueryCond;
		[Control]
		internal CMToolButton btnRefresh;
		[Control]
		internal CMToolButton btnCallBill;
		[Control]
		internal CMToolButton btnClose;
		[Control]
		internal Label lblCondition;
		[Control]
		internal Label lblname;
		[Control]
		internal CMGridOperationTools GridOperation;
		[Control]
		internal CMXWGrid grid;
	}
}
