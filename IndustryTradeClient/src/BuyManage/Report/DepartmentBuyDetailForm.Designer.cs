using System.Windows;
using System.Windows.Controls;

namespace IndustryTradeClient.BuyManage.Report
{
    public class DepartmentBuyDetailForm : Galbenia.Windows.Controls.Form
    {
        #region 构造函数
        public DepartmentBuyDetailForm()
        {
        }
        #endregion
        #region 代码片段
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
        #endregion
    }
}
