/*
 * The class declares internal control fields for a commission detail report window: print button
 * and report action, query-condition, refresh, bill, help and close toolbar buttons, a condition
 * label, grid tools and a grid. It subscribes no events itself.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report.Commission
{
    public class ClientCommissionDetailForm : Form
    {
        /// <summary>
        /// Because these fields are internal, other types in the same assembly can reach the
        /// controls directly.
        /// </summary>
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnCallBill;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

    }
}
