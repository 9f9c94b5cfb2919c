using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    public class StockGatherForm : Form
    {
        internal HiddenField hf, queryParams, IsShowDetail;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond, btnRefresh, btnPreLevel, btnListView, btnDetailView, BtnCostCaculate, btnHelp, btnClose;
        internal CMTitleLable lbltitle;
        internal DropDownEdit ddlselection;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
    }
}
