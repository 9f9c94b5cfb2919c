/*
 * Holds internal references to a report form's controls: a hidden field, a print button and report
 * action, query-condition, refresh, list-view and help buttons, a condition label, and a grid with
 * its operation toolbar. Unlike the borrow-money detail form, it declares no previous-level or
 * view-bill button.
 */
namespace IndustryTradeClient.CAManage.Report {
    
    
    public class ExpenseBaoXiaoDetailForm : Galbenia.Windows.Controls.Form {

        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
