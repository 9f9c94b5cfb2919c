/*
 * Holds internal references to a report window's controls: a hidden queryParams field, a print
 * button with its report action, five toolbar buttons, a condition label, grid tools and the grid.
 * The class has no methods, so no events are wired here.
 */
namespace IndustryTradeClient.BuyManage.Report {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class PleaseBuyReportForm : Form {
        
        internal HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnQuery;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnListView;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
    }
}
