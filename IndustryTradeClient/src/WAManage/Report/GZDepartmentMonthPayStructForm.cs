/*
 * Holds typed internal references to the controls of a report form: a hidden field, a print button
 * with its report action, four toolbar buttons, a condition label and a grid. The class declares
 * no methods, so it neither assigns these fields nor attaches handlers itself.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
namespace IndustryTradeClient.WAManage.Report
{
    public class GZDepartmentMonthPayStructForm : Form
    {
        /// <summary>
        /// Internal visibility lets other code in the assembly set and use these control
        /// references.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Galbenia.Windows.Controls.Label lblCondition;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
