/*
 * Declares, as internal fields, the controls of a report form: a hidden field, a print button with
 * its report action, five tool buttons, a condition label, grid operation tools and a single grid.
 * Unlike the two detail forms, it has no title label, no check box and no second grid, and nothing
 * here assigns or wires any of these fields.
 */
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 销售欠款统计表
    /// </summary>
    public class SaleUnpaidCountForm : Form
    {
        /// <summary>
        /// A hidden field, like queryParams on the other report forms.
        /// </summary>
        internal HiddenField queryParams;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Label lblCondition;

        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// Empty constructor, so every field starts as null.
        /// </summary>
        public SaleUnpaidCountForm()
        {
        }
    }
}
