using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Carpa.Silverlight;
using Galbenia.Windows.Controls;
using IndustryTradeClient.DealManage.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using Proxy.IndustryTradeServer.Common;

namespace IndustryTradeClient.StockManage.Report
{
}
