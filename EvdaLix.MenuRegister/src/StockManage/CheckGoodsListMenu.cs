/*
 * Opens the CheckGoodsList report via MenuFunc.LoadMenu, using CheckStockListCondition built from
 * a default TBasicParams. It passes a trailing false that AllocationDetailMenu's call leaves out.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.StockManage
{
    public class CheckGoodsListMenu:IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadMenu(_ReportQueryCondition.CheckStockListCondition(), string.Format("{0}/StockManage/Report/CheckGoodsList.gaml", CommonProduct.ProductName), parameters.LoadParams, false);
        }
    }
}
