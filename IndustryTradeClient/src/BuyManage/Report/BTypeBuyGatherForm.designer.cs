using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report {
	public class BTypeBuyGatherForm : Form {
		internal HiddenField queryParams;
		internal HiddenField IsShowDetail;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnPreLevel;
		internal CMToolButton btnListView;
		internal CMToolButton btnDetailView;
		internal CMToolButton btnStockBuyGather;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal CheckBox ckbShowAllType;
		internal Label lblCondition;
		internal Label lblname;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;
	}
}
