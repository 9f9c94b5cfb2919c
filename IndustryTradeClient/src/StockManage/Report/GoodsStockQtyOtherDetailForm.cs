/*
 * Declares the controls of a report form: a hidden field, toolbar buttons, a print action, a
 * title, a label, grid operation tools and a grid. This class does not override InitializeAction,
 * so nothing in it assigns these fields or attaches event handlers.
 */
namespace IndustryTradeClient.StockManage.Report
{
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    public class GoodsStockQtyOtherDetailForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnCallBill;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable title;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        /// <summary>
        /// Empty constructor; no control is resolved here.
        /// </summary>
        public GoodsStockQtyOtherDetailForm()
        {
        }
    }
}
