/*
 * The class declares internal control fields for an order query report. Its toolbar covers query
 * conditions, refresh, view, add, delete, pause, resume, help and close, above a condition label
 * and one grid. This class subscribes no events.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report
{
    public class VchOrderQueryForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnView;
        /// <summary>
        /// Add, delete, pause and resume sit beside the print and view buttons on this form's
        /// toolbar.
        /// </summary>
        internal CMToolButton btnAdd;
        internal CMToolButton btnDelete;
        internal CMToolButton btnPause;
        internal CMToolButton btnResume;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

    }
}
