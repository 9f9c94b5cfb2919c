using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.RichEditor;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
}
