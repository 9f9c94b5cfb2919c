using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
}
