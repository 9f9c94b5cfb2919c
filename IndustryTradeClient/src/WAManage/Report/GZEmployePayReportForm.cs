/*
 * The class declares internal control fields for an employee pay report: query condition, previous
 * level, subject, detail, help and close buttons, a condition label and one grid. No handlers are
 * attached here.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WAManage.Report
{
    public class GZEmployePayReportForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnPreLevel;
        internal CMToolButton btnSubject;
        internal CMToolButton btnDetail;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMXWGrid grid;

    }
}
