namespace IndustryTradeClient.ReportManage.Report {
    using Carpa;
    using Grasp;
    using Galbenia.Windows;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    /// <summary>
    /// Draft bill query screen whose toolbar offers call-up, settle and delete, plus a checkbox,
    /// chkUpdateDate; no event hookups are declared in this class.
    /// </summary>
    public class DraftQueryForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal CMToolPrintButton btnPrint;
        
        internal CMReportAction printAction;
        
        internal CMToolButton btnQueryCond;
        
        internal CMToolButton btnRefresh;
        
        internal CMToolButton btnCallBill;
        
        internal CMToolButton btnSettle;
        
        internal CMToolButton btnDelete;
        
        internal CMToolButton btnHelp;
        
        internal CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Galbenia.Windows.Controls.CheckBox chkUpdateDate;
        
        internal CMGridOperationTools GridOperation;
        
        internal CMXWGrid grid;
    }
}
