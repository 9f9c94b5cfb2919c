using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 雇员三栏明细表的窗口类
    /// </summary>
    public partial class DlaSonColForm : Form
    {
    }
}
