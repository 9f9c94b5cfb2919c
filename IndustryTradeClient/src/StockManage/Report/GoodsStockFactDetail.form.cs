/*
 * Declares the controls of a stock fact detail report form as internal fields, so code in the same
 * assembly can reach them by name: a hidden query-parameter field, a print button with its report
 * action, toolbar buttons, a title, a drop-down, a condition label, grid tools and one grid.
 */
using Galbenia.Windows.Controls;
using CMControls = Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.StockManage.Report {
    public class GoodsStockFactDetailForm : Galbenia.Windows.Controls.Form {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal CMControls.CMToolPrintButton btnPrint;
        
        internal CMControls.CMReportAction printAction;
        
        internal CMControls.CMToolButton btnQueryCond;
        
        internal CMControls.CMToolButton btnRefresh;

        internal CMControls.CMToolButton btnHelp;
        
        internal CMControls.CMToolButton btnClose;
        
        internal CMControls.CMTitleLable lbTitle;
        
        internal Galbenia.Windows.Controls.DropDownEdit ddlselection;

        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal CMControls.CMGridOperationTools GridOperation;
        
        internal CMControls.CMXWGrid grid;
    }
}
