/*
 * Opens the CustomQtyBalance report: a default TBasicParams feeds ReportQueryCondition, and the
 * resulting CustomQtyBalanceCondition goes to MenuFunc.LoadMenu with the product-prefixed page
 * path, the caller's load params and false.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
namespace EvdaLix.MenuRegister.StockManage
{
    public class CustomQtyBalanceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadMenu(_ReportQueryCondition.CustomQtyBalanceCondition(), string.Format("{0}/StockManage/Report/CustomQtyBalance.gaml", CommonProduct.ProductName), parameters.LoadParams,false);
        }
    }
}
