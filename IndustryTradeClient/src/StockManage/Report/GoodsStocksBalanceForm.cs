/*
 * Holds internal typed references to a stock report screen's controls. These are two hidden fields
 * (queryParams and hidcostno), print controls, eleven CMToolButton fields, a show-all checkbox, a
 * selection drop-down, a condition label, grid operation tools and the grid. Nothing is subscribed
 * in this file, so any wiring works through these internal fields.
 */
namespace IndustryTradeClient.StockManage.Report {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    
    
    public class GoodsStocksBalanceForm : Form {
        internal HiddenField queryParams;

        internal HiddenField hidcostno;

        internal CMToolPrintButton btnPrint;

        internal CMReportAction printAction;

        internal CMToolButton btnQueryCond;

        internal CMToolButton btnRefresh;

        internal CMToolButton btnPreLevel;

        internal CMToolButton btnStocklist;

        internal CMToolButton btnStockDistributing;

        internal CMToolButton btnDetailView;

        internal CMToolButton btnAssUnitDetail;

        internal CMToolButton BtnCostCaculate;

        internal CMToolButton btnHelp;

        internal CMToolButton btnClose;

        internal CMToolButton btnListView;

        internal CheckBox ckbShowAllType;

        internal DropDownEdit ddlselection;

        internal Label lblCondition;

        internal CMGridOperationTools GridOperation;

        internal CMXWGrid grid;
    }
}
