using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    #region 库存帐(主界面)
    public partial class StockListDetailForm : Form
    {
    }
    #endregion

}
