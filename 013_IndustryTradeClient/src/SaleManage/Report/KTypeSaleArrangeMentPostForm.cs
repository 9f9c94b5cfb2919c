using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report
{
	/// <summary>
	/// Declares report controls as fields, but the shown code has no InitializeAction to bind them,
	/// so each field stays null unless assigned elsewhere.
	/// </summary>
	public class KTypeSaleArrangeMentPostForm : Form
	{
		internal HiddenField queryParams;

		internal CMToolPrintButton btnPrint;

		internal CMReportAction printAction;

		internal CMToolButton btnQueryCond;

		internal CMToolButton btnRefresh;

		internal CMToolButton btnPreLevel;

		internal CMToolButton btnListView;

		internal CMToolButton btnDetailView;

		internal CMToolButton btnPrice;

		internal CMToolButton BtnCostCaculate;

		internal CMToolButton btnQueryByPType;

		internal CMToolButton btnHelp;

		internal CMToolButton btnClose;

		internal CheckBox ckbShowAllType;

		internal Label lblCondition;

		internal CMGridOperationTools GridOperation;

		internal CMXWGrid grid;

	}
}
