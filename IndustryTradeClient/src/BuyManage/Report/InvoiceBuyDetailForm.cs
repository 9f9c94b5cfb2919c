/*
 * Declares the control fields of a report form: a hidden query field, print and toolbar buttons,
 * one checkbox, a condition label, grid operation tools and two grids. It adds no behaviour beyond
 * what Form supplies.
 */
namespace IndustryTradeClient.BuyManage.Report
{
    using System.Windows;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class InvoiceBuyDetailForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnBillConfig;
        internal CMToolButton btnView;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Galbenia.Windows.Controls.CheckBox ckbCollectPType;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        internal CMXWGrid grid2;

        /// <summary>
        /// The constructor adds nothing to the base Form construction.
        /// </summary>
        public InvoiceBuyDetailForm()
        {
        }
    }
}
