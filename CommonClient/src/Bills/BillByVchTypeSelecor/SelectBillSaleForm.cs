using Galbenia.Windows.Controls;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public partial class SelectBillSaleForm : Form
    {
    }
}
