/*
 * Declares GoodsStocksFactForm, a Form whose internal fields hold typed references to its
 * controls. They cover a hidden queryParams field, a print button and report action, nine toolbar
 * buttons, title and condition labels, the ckGather checkbox and a grid operation toolbar.
 */
namespace IndustryTradeClient.StockManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class GoodsStocksFactForm : Form
    {        
        internal HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnQueryCond;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnPreLevel;
        
        internal CMToolButton btnListView;
        
        internal CMToolButton btnDetailView;
        
        internal CMToolButton btnAssUnitDetail;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal CMTitleLable lbTitle;
        
        internal CheckBox ckGather;
        
        internal Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;

        /// <summary>
        /// A second grid field, grid2, sits beside grid, so the form holds two separate CMXWGrid
        /// references.
        /// </summary>
        internal CMXWGrid grid2;
    }
}
