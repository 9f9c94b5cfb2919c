using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.ReportManage.Report
{
    /// <summary>
    /// Declares its controls but has no InitializeAction override, so these fields are never
    /// assigned here and no button handlers are wired by this class.
    /// </summary>
    public class GatherBillTypeForm : Form
    {
		internal HiddenField queryParams;
		internal CMToolPrintButton btnPrint;
		internal CMReportAction printAction;
		internal CMToolButton btnQueryCond;
		internal CMToolButton btnRefresh;
		internal CMToolButton btnPreLevel;
		internal CMToolButton btnListView;
		internal CMToolButton btnDetailView;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal Label lblCondition;
		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;
    }
}
