/*
 * Keeps typed, internal references to the controls of a detail report window, including hidden
 * query parameters, a print button with its report action, toolbar buttons for query, refresh,
 * stepping back and calling up a bill, a title label, a condition label, grid tools and the grid
 * holding the report rows.
 */
namespace IndustryTradeClient.BuyManage.Report {
    
    
    /// <summary>
    /// <para>采购明细表</para>
    /// </summary>
    public class StockBuyDetailForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPre;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblname;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
