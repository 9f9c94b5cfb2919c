/*
 * Counterpart of OtherInStockMenu. It passes "O" both to OtherStockCondition and to
 * MenuFunc.LoadReport, and it loads OtherStock.gaml rather than OtherInStock.gaml.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.StockManage
{
    public class OtherOutStockMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadReport(_ReportQueryCondition.OtherStockCondition("O"), string.Format("{0}/StockManage/Report/OtherStock.gaml", CommonProduct.ProductName), "O", parameters.LoadParams);
        }
    }
}
