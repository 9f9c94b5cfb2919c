using System.Windows;
using System.Windows.Controls;

namespace IndustryTradeClient.BuyManage.Report
{
    public class ProviderEstimatePriceDetailForm : Galbenia.Windows.Controls.Form
    {
        #region 构造函数
        public ProviderEstimatePriceDetailForm()
        {
        }
        #endregion
        #region 代码片段
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Galbenia.Windows.Controls.Label lblname;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        #endregion
    }
}
