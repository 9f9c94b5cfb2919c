using Galbenia.Windows.Controls;
namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 《销售毛利表》
    /// </summary>
    public class ShowSaleMaoLihzForm : Form
    {
        /// <summary>
        /// queryParams is a hidden field, so it shows nothing on screen.
        /// </summary>
        internal HiddenField queryParams;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;

        /// <summary>
        /// ddlModes is the one drop-down on this form and is declared next to the title label.
        /// </summary>
        internal DropDownEdit ddlModes;

        internal Label lblCondition;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        public ShowSaleMaoLihzForm()
        {
        }
    }
}
