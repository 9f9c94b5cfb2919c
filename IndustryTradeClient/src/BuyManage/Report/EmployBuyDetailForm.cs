/*
 * Declares a second purchase-detail report form with the same field layout as BTypeBuyDetailForm:
 * a hidden queryParams field, print button and print action, toolbar buttons, a title label, the
 * cbkgather checkbox, a condition label, grid operation tools and the two grids grid and grid2.
 * The fields are internal, so any code in the assembly can reach them.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 采购明细中的Form
    /// </summary>
    public class EmployBuyDetailForm : Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPre;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBillConfig;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblname;
        internal Galbenia.Windows.Controls.CheckBox cbkgather;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid2;

        /// <summary>
        /// Parameterless constructor with an empty body, so construction only runs the base Form
        /// constructor.
        /// </summary>
        public EmployBuyDetailForm()
        {
        }
    }
}
