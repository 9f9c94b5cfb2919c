/*
 * Holds internal references to a report window's controls: a hidden queryParams field, a print
 * button with its report action, toolbar buttons, a check box, a condition label, grid tools and
 * the grid. The class has no method that assigns them or subscribes to their events.
 */
namespace IndustryTradeClient.BuyManage.Report {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class BuyVchOrderStatBillDetailForm : Form {
        
        internal HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnQueryCond;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnView;
        
        internal CMToolButton btnProcess;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal CheckBox ckAbeyantOrder;
        
        internal Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
    }
}
