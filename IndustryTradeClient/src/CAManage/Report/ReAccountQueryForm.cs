/*
 * Declares typed fields for a query form's toolbar, labels and grid. It does not override
 * InitializeAction, so it attaches no event handlers of its own and sets none of these fields in
 * the code shown.
 */
namespace IndustryTradeClient.CAManage.Report
{
    using System.Windows;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class ReAccountQueryForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefrensh;
        internal CMToolButton btnCallBill;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        public ReAccountQueryForm()
        {
        }
    }
}
