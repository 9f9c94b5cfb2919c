/*
 * Holds references to a report window's controls: a hidden parameter field, a print button paired
 * with a report action, a row of toolbar buttons, a check box, a condition label, grid operation
 * tools and the result grid. The fields are internal, so other types in the same assembly can
 * reach these controls directly.
 */
namespace IndustryTradeClient.BuyManage.Report {
    
    
    /// <summary>
    /// <para>采购价格分析表</para>
    /// </summary>
    public class BuyPriceAnalyseReportForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPriceAnalyse;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.CheckBox ckbShowAllType;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        /// <summary>
        /// In SCWarningForm the same CMGridOperationTools type exposes GridFilterClick,
        /// GridLocateClick and GridRefreshClick events that drive its grid.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
