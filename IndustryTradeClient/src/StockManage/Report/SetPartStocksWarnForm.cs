using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 设置配件预警
    /// </summary>
    public partial class SetPartStocksWarnForm : Form
    {
    }
}
