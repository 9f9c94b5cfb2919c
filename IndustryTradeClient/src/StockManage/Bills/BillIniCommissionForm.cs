using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Bills
{
    public partial class BillIniCommissionForm : Form
    {
    }
}
