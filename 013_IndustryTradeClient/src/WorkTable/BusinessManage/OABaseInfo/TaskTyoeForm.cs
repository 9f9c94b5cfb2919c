using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using System.Windows;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
}
