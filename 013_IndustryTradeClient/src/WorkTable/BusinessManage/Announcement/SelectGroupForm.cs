using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using System.Windows;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
}
