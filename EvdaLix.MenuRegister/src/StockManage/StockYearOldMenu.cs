/*
 * Opens the StockYearOld report via MenuFunc.LoadMenu. Summary is set to "1" on TBasicParams
 * before they reach ReportQueryCondition, so StockYearOldCondition is built with that setting.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.StockManage
{
    public class StockYearOldMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            _TBasicParams.Summary = "1";
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadMenu(_ReportQueryCondition.StockYearOldCondition(), string.Format("{0}/StockManage/Report/StockYearOld.gaml", CommonProduct.ProductName), parameters.LoadParams);
        }
    }
}
