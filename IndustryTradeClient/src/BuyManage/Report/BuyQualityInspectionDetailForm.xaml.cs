/*
 * Declares thirteen internal control fields for a report form, two of them grids. This class
 * itself assigns none of the fields and subscribes to no events.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BuyManage.Report;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// Because the fields are internal, other code in the same assembly can read and assign these
    /// controls.
    /// </summary>
    public class BuyQualityInspectionDetailForm : Form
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
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        internal CMXWGrid detailgrid;
    }
}
