/*
 * Holds typed references to the controls of a report form on Galbenia.Windows.Controls.Form: a
 * hidden queryParams field, a print button with its CMReportAction, view, help and close buttons,
 * a title label, a condition label, grid operation tools and a CMXWGrid.
 */
namespace IndustryTradeClient.SaleManage.Report {
    using Carpa;
    using Grasp;
    using Galbenia.Windows;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class BrandsDetailForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnView;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal CMTitleLable lbTitle;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
    }
}
