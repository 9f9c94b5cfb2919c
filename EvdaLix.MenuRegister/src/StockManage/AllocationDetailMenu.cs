/*
 * Opens the allocation detail report. A default TBasicParams feeds ReportQueryCondition, and its
 * AllocationDetailCondition is passed to MenuFunc.LoadMenu with the AllocationDetail.gaml path
 * (prefixed by the product name) and the caller's load params.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
namespace EvdaLix.MenuRegister.StockManage
{
    public class AllocationDetailMenu:IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadMenu(_ReportQueryCondition.AllocationDetailCondition(), string.Format("{0}/StockManage/Report/AllocationDetail.gaml", CommonProduct.ProductName), parameters.LoadParams);
        }
    }
}
