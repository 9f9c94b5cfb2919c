/*
 * Holds only two control fields, the condition label and the grid, each tagged with the Control
 * attribute; no setup or event wiring is done here.
 */
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report.Commission
{
    #region 商品零售价格变动记录(主界面)
    public partial class StockCommissionDetailForm : Form
    {
        // StockCommissionDetailForm.xaml 中命名的控件（视图编译器生成的字段）
        [Control]
        internal Label lblCondition;
        [Control]
        internal CMXWGrid grid;
    }
    #endregion

}
