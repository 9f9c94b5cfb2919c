using System.Windows;

using Galbenia.Windows.Controls;

using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
	public partial class OtherStockDetailForm : Form
	{
	}
}
