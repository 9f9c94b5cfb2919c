using System.Windows;
using System.Windows.Controls;

namespace IndustryTradeClient.BuyManage.Report
{
    public class BuyVchOrderStatForm : Galbenia.Windows.Controls.Form
    {
        #region 构造函数
        public BuyVchOrderStatForm()
        {
        }
        #endregion
        #region 代码片段
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnGatherByPType;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.CheckBox ckAbeyantOrder;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        #endregion
    }
}
