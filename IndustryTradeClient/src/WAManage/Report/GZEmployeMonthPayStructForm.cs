/*
 * Declares fields for a report form with a title label, a condition label and a grid. Nothing in
 * this class assigns them or subscribes their events.
 */
namespace IndustryTradeClient.WAManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class GZEmployeMonthPayStructForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnClose;
        internal CMTitleLable lblTitle;
        internal Label lblCondition;
        internal CMXWGrid grid;
    }
}
