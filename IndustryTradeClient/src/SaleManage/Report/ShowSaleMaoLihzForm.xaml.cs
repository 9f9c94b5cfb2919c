/*
 * Declares a form subclass that holds internal references to toolbar buttons, a report print
 * action, a title label, a mode drop-down, a condition label, grid operation tools and a grid,
 * with no behaviour of its own.
 */
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 《销售毛利表》
    /// </summary>
    public class ShowSaleMaoLihzForm : Form
    {
        /// <summary>
        /// Internal, like every field here, so other code in the same assembly can reach it; this
        /// class never reads or writes it.
        /// </summary>
        internal HiddenField queryParams;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;

        internal DropDownEdit ddlModes;

        internal Label lblCondition;

        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// No field is assigned here, so each reference stays null until set from outside the
        /// constructor.
        /// </summary>
        public ShowSaleMaoLihzForm()
        {
        }
    }
}
