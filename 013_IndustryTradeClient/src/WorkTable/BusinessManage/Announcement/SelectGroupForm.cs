using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.BA;
using System.Windows;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
}
