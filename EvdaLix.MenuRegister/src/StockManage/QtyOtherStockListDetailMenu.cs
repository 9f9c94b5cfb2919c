/*
 * Loads StockAUnitQtyDetail.gaml via MenuFunc.LoadReport with the condition from
 * StockQtyDetailCondition. The same code "6" goes to that condition and to LoadReport, followed by
 * the caller's load params and false.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
namespace EvdaLix.MenuRegister.StockManage
{
    public class QtyOtherStockListDetailMenu : IMenu 
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadReport(_ReportQueryCondition.StockQtyDetailCondition("6"),string.Format("{0}/StockManage/Report/StockAUnitQtyDetail.gaml", CommonProduct.ProductName),"6",parameters.LoadParams,false);
        }
    }
}
