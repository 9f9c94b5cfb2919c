using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// 客户科目明细表的界面处理
    /// </summary>
    public partial class CustomerThreeColDetailForm : Form
    {
    }
}
