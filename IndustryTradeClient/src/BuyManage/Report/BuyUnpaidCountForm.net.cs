/*
 * Declares, as internal fields, the controls of a report window that shows its results in a single
 * grid: a hidden parameter holder, printing support, query, refresh, bill-call, help and close
 * buttons, a condition label and grid tools. Internal access lets other types in the assembly use
 * these controls directly.
 */
namespace IndustryTradeClient.BuyManage.Report {
    
    
    /// <summary>
    /// <para>采购未付款统计</para>
    /// </summary>
    public class BuyUnpaidCountForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
