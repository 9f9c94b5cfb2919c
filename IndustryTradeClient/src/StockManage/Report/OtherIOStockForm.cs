/*
 * Holds internal typed references to a report screen's controls: hidden query parameters, print
 * controls, seven CMToolButton fields including BtnCostCaculate, a condition label, grid operation
 * tools and the grid. No events are attached in this file.
 */
namespace IndustryTradeClient.StockManage.Report {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    using System.Windows.Controls;
    
    
    public class OtherIOStockForm : Form {
        internal HiddenField queryParams;

        internal CMToolPrintButton btnPrint;

        internal CMReportAction printAction;

        internal CMToolButton btnQueryCond;

        internal CMToolButton btnRefresh;

        internal CMToolButton btnPreLevel;

        internal CMToolButton btnListView;

        internal CMToolButton BtnCostCaculate;

        internal CMToolButton btnHelp;

        internal CMToolButton btnClose;

        internal Label lblCondition;

        internal CMGridOperationTools GridOperation;

        internal CMXWGrid grid;
    }
}
