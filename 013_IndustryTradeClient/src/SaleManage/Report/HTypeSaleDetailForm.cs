using Galbenia.Windows.Controls;
namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 活动销售明细表
    /// </summary>
    public class HTypeSaleDetailForm : Form
    {
        internal HiddenField queryParams;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnConfig;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnView;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;

        internal CheckBox cklMode;

        internal Label lblCondition;
        
        internal Calmebex.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// A second grid, separate from the main grid.
        /// </summary>
        internal Calmebex.IndustryTrade.Controls.CMControls.CMXWGrid gridGather;

        public HTypeSaleDetailForm()
        {
        }
    }
}
