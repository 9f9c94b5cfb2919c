/*
 * Opens the OtherInStock report through MenuFunc.LoadReport. The same code "I" goes both to
 * OtherStockCondition and to LoadReport; OtherOutStockMenu repeats this pattern with "O".
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.StockManage
{
    public class OtherInStockMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadReport(_ReportQueryCondition.OtherStockCondition("I"), string.Format("{0}/StockManage/Report/OtherInStock.gaml", CommonProduct.ProductName), "I", parameters.LoadParams);
        }
    }
}
