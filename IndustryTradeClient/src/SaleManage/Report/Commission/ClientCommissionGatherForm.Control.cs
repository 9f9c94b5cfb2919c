/*
 * Holds typed references to the controls of a report form on Galbenia.Windows.Controls.Form: a
 * hidden queryParams field, eight toolbar buttons counting the print button, the CMReportAction
 * printAction, a condition label, grid operation tools and a CMXWGrid.
 */
namespace IndustryTradeClient.SaleManage.Report.Commission {
    using Carpa;
    using Grasp;
    using Galbenia.Windows;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class ClientCommissionGatherForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnQueryCond;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnPreLevel;
        
        internal CMToolButton btnListView;
        
        internal CMToolButton btnDetailView;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
    }
}
