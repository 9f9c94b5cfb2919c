using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using MenuItem = Galbenia.Windows.Controls.MenuItem;
using Color = System.Windows.Media.Color;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// BillFactStockInLibForm(实仓入库单.窗体).
    /// </summary>
    public partial class BillFactStockInLibForm : Form
    {
    }
}
