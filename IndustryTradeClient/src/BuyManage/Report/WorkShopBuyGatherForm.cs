/*
 * Holds typed references to the controls of a report form built on Galbenia's Form. The controls
 * are a toolbar of print, query-condition, refresh, previous-level, list-view, detail-view,
 * stock-gather, help and close buttons, plus a checkbox, three labels, two hidden fields and a
 * grid with its own operation toolbar. Every field is internal, so any code in the same assembly
 * can read or replace these references directly.
 */
namespace IndustryTradeClient.BuyManage.Report {
    
    
    public class WorkShopBuyGatherForm : Galbenia.Windows.Controls.Form {

        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.HiddenField IsShowDetail;
        /// <summary>
        /// btnPrint is paired with a CMReportAction in printAction, the same pairing the other
        /// report forms in this document declare.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnStockBuyGather;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.CheckBox ckbShowAllType;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Galbenia.Windows.Controls.Label lblname;
        internal Galbenia.Windows.Controls.Label lblcallname;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
