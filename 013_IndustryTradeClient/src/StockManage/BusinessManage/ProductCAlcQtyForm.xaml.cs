using System.Windows;
using CommonClient;
using Carpa.Client;
using Carpa.OTA;
using Carpa.Security;
using Carpa.Utility;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Core;
using Galbenia.Windows.Core;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary;

namespace IndustryTradeClient.StockManage.BusinessManage
{
    public partial class ProductCAlcQtyForm : Form
    {
    }
}
