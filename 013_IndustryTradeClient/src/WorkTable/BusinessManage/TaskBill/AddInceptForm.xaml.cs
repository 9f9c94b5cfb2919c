using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Newtonsoft.Json.Linq;
using IndustryTradeClient.SysMaintainManage.BusinessManage;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.WAManage;
using System.Windows.Browser;
using Grasp.IndustryTrade.Controls.MultiFileUploadBox;
using ClientCommonLibrary;
using Grasp.IndustryTrade.Controls.RichEditor;

namespace IndustryTradeClient.WorkTable.BusinessManage.TaskBill
{
}
