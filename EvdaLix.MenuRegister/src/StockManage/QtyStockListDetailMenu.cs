/*
 * Opens StockQtyDetail.gaml through MenuFunc.LoadDynamicCondReport with a fixed title and
 * autoSearch off. Its HashObject carries the caller's power-detail string and cMode 4, and no
 * ReportQueryCondition is built.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.StockManage
{
    public class QtyStockListDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            param["cMode"] = 4;
            MenuFunc.LoadDynamicCondReport("库存数量明细表", true, string.Format("{0}/StockManage/Report/StockQtyDetail.gaml", CommonProduct.ProductName), param, parameters.LoadParams, autoSearch: false);
        }
    }
}
