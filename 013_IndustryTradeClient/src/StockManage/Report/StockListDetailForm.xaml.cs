using System.Windows;
using Carpa.OTA;
using Carpa.Security;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Core;
using Galbenia.Windows.Core;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    #region 库存帐(主界面)
    public partial class StockListDetailForm : Form
    {
    }
    #endregion

}
