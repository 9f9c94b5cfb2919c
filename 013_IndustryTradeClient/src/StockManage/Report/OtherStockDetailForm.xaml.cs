using System.Windows;

using Carpa.OTA;
using Carpa.Security;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Core;
using Galbenia.Windows.Core;

using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
	public partial class OtherStockDetailForm : Form
	{
	}
}
