/*
 * Declares internal references to the controls of a sale execution tracking report, including
 * hidden query parameters, print controls, toolbar buttons, grid operation tools and the grid. The
 * class declares no methods of its own.
 */
namespace IndustryTradeClient.SaleManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;


    /// 销售跟踪执行表
    public class SaleExecuteCourseForm : Form
    {

        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnView;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
    }
}
