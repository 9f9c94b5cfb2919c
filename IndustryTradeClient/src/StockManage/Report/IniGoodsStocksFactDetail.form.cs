/*
 * Declares the controls of an initial stock fact detail report form as internal fields: a hidden
 * query-parameter field, a print button and report action, toolbar buttons including a view
 * button, a title, a condition label, grid tools and one grid.
 */
using Galbenia.Windows.Controls;
using CMControls = Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.StockManage.Report {
    public class IniGoodsStocksFactDetailForm : Galbenia.Windows.Controls.Form {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal CMControls.CMToolPrintButton btnPrint;
        
        internal CMControls.CMReportAction printAction;
        
        internal CMControls.CMToolButton btnQueryCond;
        
        internal CMControls.CMToolButton btnRefresh;
        
        internal CMControls.CMToolButton btnView;
        
        internal CMControls.CMToolButton btnHelp;
        
        internal CMControls.CMToolButton btnClose;
        
        internal CMControls.CMTitleLable lbTitle;
        
        /// <summary>
        /// Plain Label resolves through the using directive to the same library's Label control.
        /// </summary>
        internal Label lblCondition;
        
        internal CMControls.CMGridOperationTools GridOperation;
        
        internal CMControls.CMXWGrid grid;
    }
}
