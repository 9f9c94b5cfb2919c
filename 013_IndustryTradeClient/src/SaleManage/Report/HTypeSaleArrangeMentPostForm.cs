using Galbenia.Windows.Controls;
namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 活动对账统计表
    /// </summary>
    public class HTypeSaleArrangeMentPostForm : Form
    {
        internal HiddenField queryParams;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnListView;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnPrice;

        /// <summary>
        /// BtnCostCaculate keeps the same capitalised spelling as on ShowSaleMaoLihzForm. Any
        /// lookup by that name must use it as written.
        /// </summary>
        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnQueryByPType;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal CheckBox ckbShowAllType;

        internal Label lblCondition;
        
        internal Calmebex.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        public HTypeSaleArrangeMentPostForm()
        {
        }
    }
}
