using System.Windows;
using CommonClient;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary;

namespace IndustryTradeClient.StockManage.BusinessManage
{
    public partial class ProductCAlcQtyForm : Form
    {
    }
}
