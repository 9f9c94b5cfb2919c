using System.Windows.Controls;
using System.Windows;
using Carpa.Silverlight;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.StockManage.Report
{
}
