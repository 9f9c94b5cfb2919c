using System.Windows;
using System.Windows.Controls;
using Carpa.Studio.Core.DataSharpening;
using Galbenia.Windows.Controls;
using IndustryTradeClient;
using Carpa.Silverlight;
using Galbenia.Windows.Controls.Extensions.Util;
using CommonClient;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    public partial class BarcodeAskForm : Form
    {
    }
}
