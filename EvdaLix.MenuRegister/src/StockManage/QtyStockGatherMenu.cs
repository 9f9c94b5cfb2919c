/*
 * Loads StockGather.gaml with StockGatherQtyCondition and report code "0", after setting Comment
 * to "1" on the TBasicParams. StockGatherMenu opens the same page with code "1" and a different
 * condition.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.StockManage
{
    public class QtyStockGatherMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            _TBasicParams.Comment = "1";
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadReport(_ReportQueryCondition.StockGatherQtyCondition(), string.Format("{0}/StockManage/Report/StockGather.gaml", CommonProduct.ProductName), "0",parameters.LoadParams,false);
        }
    }
}
