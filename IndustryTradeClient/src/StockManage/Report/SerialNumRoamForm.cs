/*
 * Declares the typed control fields for the serial-number report form: hidden query parameters, a
 * print button and report action, toolbar buttons, a condition label, grid tools and a grid.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// No InitializeAction override appears in this class, so nothing within it assigns these
    /// fields or attaches handlers to them.
    /// </summary>
    public class SerialNumRoamForm : global::Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// queryParams is a hidden field and has no visible control.
        /// </summary>
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        /// <summary>
        /// These toolbar buttons are declared with no Click subscriptions made in this class.
        /// </summary>
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBillConfig;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
