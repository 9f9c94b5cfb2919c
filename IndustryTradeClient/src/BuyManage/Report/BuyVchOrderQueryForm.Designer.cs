namespace IndustryTradeClient.BuyManage.Report {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public partial class BuyVchOrderQueryForm {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAdd;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPause;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnResume;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
