/*
 * Loads StockGather.gaml with StocksGatherCondition, built from a default TBasicParams, and report
 * code "1". QtyStockGatherMenu opens the same page with code "0" and StockGatherQtyCondition.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.StockManage
{
    public class StockGatherMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadReport(_ReportQueryCondition.StocksGatherCondition(), string.Format("{0}/StockManage/Report/StockGather.gaml", CommonProduct.ProductName), "1", parameters.LoadParams);
        }
    }
}
