using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.WAManage;
using Newtonsoft.Json.Linq;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
}
