/*
 * Holds internal references to the controls of a detail report form. These are a hidden field, a
 * print button with its report action, query-condition, refresh, previous-level, view-bill, help
 * and list-view buttons, a condition label, and a grid with its operation toolbar.
 */
namespace IndustryTradeClient.CAManage.Report {
    
    
    public class EmployeeBorrowMoneyDetailForm : Galbenia.Windows.Controls.Form {

        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        /// <summary>
        /// Among the report forms in this document, only this one declares a view-bill button.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnViewBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
