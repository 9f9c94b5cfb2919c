/*
 * Declares internal references to the controls of a goods receive and send difference report:
 * hidden query parameters, the print button and action, and toolbar buttons including
 * previous-level and three detail views. It also holds the title and condition labels, grid
 * operation tools and the grid; no methods are declared here.
 */
namespace IndustryTradeClient.StockManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;


    /// 商品收发差异明细表
    public class GoodsStocksDiffForm : Form
    {

        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPreLevel;
        internal CMToolButton btnStockDetail;
        internal CMToolButton btnPaperDetail;
        internal CMToolButton btnFactDetail;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
    }
}
