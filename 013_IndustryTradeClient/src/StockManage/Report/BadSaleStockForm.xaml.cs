using System.Windows;
using Galbenia.Windows.Controls;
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
