/*
 * Loads StockListDetail.gaml via MenuFunc.LoadReport with BuyStockDetailCondition and report code
 * "3". The "PTypeId" key and a fixed message text are passed along to LoadReport together with the
 * caller's load params.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.StockManage
{
    public class StockListDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadReport(_ReportQueryCondition.BuyStockDetailCondition(), string.Format("{0}/StockManage/Report/StockListDetail.gaml", CommonProduct.ProductName), "3", "PTypeId", "请选择一类存货！", parameters.LoadParams);
        }
    }
}
