/*
 * Holds internal typed references to a report screen that uses a plain XWPrintButton and Button,
 * plus an XWSelectorEdit and the grid. No event wiring is done here.
 */
namespace IndustryTradeClient.StockManage.Report {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    
    
    public class ProductDistributeForm : Form {
        internal HiddenField queryParams;

        internal Label lblCondition;

        internal XWSelectorEdit edtPType;

        internal CMXWGrid grid;

        internal XWPrintButton btnPrint;

        internal CMReportAction printAction;

        internal Button btnClose;
    }
}
