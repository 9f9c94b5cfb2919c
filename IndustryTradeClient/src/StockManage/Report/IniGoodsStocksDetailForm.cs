/*
 * Declares IniGoodsStocksDetailForm, a Form whose internal fields hold typed references to its
 * controls: a hidden queryParams field, a print button and report action, five toolbar buttons,
 * title and condition labels, a grid operation toolbar and a grid.
 */
namespace IndustryTradeClient.StockManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class IniGoodsStocksDetailForm : Form
    {        
        internal HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnQueryCond;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnView;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal CMTitleLable lbTitle;
        
        internal Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
    }
}
