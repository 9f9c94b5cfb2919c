using System.Windows;
using Carpa.OTA;
using Carpa.Security;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Core;
using Galbenia.Windows.Core;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 残次品仓库窗体。
    /// </summary>
    public partial class BadSaleStockForm : Form
    {
    }
}
