/*
 * The class declares internal control fields for an employee gathering detail report: print,
 * refresh, view and close buttons, a title, a condition label and one grid. No handlers are
 * attached in this class.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report
{
    public class EmployeeGatheringDetailForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnView;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

    }
}
