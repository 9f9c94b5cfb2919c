using System.Windows.Controls;
using System.Windows;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.StockManage.Report
{
}
