using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using IndustryTradeClient;
using CommonClient;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    public partial class BarcodeAskForm : Form
    {
    }
}
