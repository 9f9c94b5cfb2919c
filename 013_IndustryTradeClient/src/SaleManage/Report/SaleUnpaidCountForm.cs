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

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Label lblCondition;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Calmebex.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        public SaleUnpaidCountForm()
        {
        }
    }
}
