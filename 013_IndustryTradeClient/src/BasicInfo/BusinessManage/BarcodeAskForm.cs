using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using IndustryTradeClient;
using Carpa.Silverlight;
using CommonClient;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    public partial class BarcodeAskForm : Form
    {
    }
}
