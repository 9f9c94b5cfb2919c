/*
 * Declares the controls of a summary report window as internal fields: query parameters kept in a
 * hidden field, print support, toolbar buttons for querying, refreshing, level, list and detail
 * views, help and closing, plus a condition label, grid tools and the grid itself, all reachable
 * from other types in the assembly.
 */
namespace IndustryTradeClient.BuyManage.Report {
    
    
    /// <summary>
    /// <para>采购费用汇总</para>
    /// </summary>
    public class StockExpensesGatherForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
