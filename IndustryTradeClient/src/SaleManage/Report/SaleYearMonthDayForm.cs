/*
 * Declares typed fields for a sales report window: a hidden query field, print controls, toolbar
 * buttons, a title, date and condition labels, grid tools and a grid. It also has an empty
 * constructor. No code in this class assigns the fields or attaches handlers.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SaleManage.Report
{
    public class SaleYearMonthDayForm : Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPre;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        /// <summary>
        /// Three labels: a title and two plain labels for the query date and the condition.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbltitle;
        internal Galbenia.Windows.Controls.Label lblQueryDate;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// Empty, so the fields remain null after construction.
        /// </summary>
        public SaleYearMonthDayForm()
        {
        }
    }
}
