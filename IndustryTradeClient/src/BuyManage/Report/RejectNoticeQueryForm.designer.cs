using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report
{
    public class RejectNoticeQueryForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnFresh;
        internal CMToolButton btnEdit;
        internal CMToolButton btnDel;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
    }
}
