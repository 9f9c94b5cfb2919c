/*
 * Declares the controls of a model order report form as internal fields: a hidden query-parameter
 * field, a print button and report action, and toolbar buttons for query, refresh, formula, draft
 * creation, help and close. It also declares a condition label, grid tools, and two grids, a main
 * one and a detail one.
 */
using Galbenia.Windows.Controls;
using CMControls = Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.StockManage.Report {
    public class ModelOrderInfoForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal CMControls.CMToolPrintButton btnPrint;
        
        internal CMControls.CMReportAction printAction;
        
        internal CMControls.CMToolButton btnQueryCond;
        
        internal CMControls.CMToolButton btnRefresh;
        
        internal CMControls.CMToolButton btnFormula;
        
        internal CMControls.CMToolButton btnCreateDraft;
        
        internal CMControls.CMToolButton btnHelp;
        
        internal CMControls.CMToolButton btnClose;
        
        internal Label lblCondition1;
        
        internal CMControls.CMGridOperationTools GridOperation;
        
        internal CMControls.CMXWGrid grid;
        
        internal CMControls.CMXWGrid DetailGrid;
    }
}
