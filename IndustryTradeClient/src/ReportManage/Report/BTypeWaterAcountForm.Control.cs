/*
 * Holds typed references to the controls of a report form built on Galbenia.Windows.Controls.Form:
 * a hidden queryParams field, toolbar buttons, a print button with its CMReportAction, a title
 * label, a condition label, grid operation tools and a CMXWGrid.
 */
namespace IndustryTradeClient.ReportManage.Report {
    using Carpa;
    using Grasp;
    using Galbenia.Windows;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public class BTypeWaterAcountForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnQueryCond;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnView;
        
        internal CMToolButton BtnCostCaculate;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal CMTitleLable lbTitle;
        
        /// <summary>
        /// A drop-down edit, the only selection control among these fields.
        /// </summary>
        internal Galbenia.Windows.Controls.DropDownEdit ddlTypes;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
    }
}
