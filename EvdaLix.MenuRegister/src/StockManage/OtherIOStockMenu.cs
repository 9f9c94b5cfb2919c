/*
 * Opens the OtherIOStock report through MenuFunc.LoadDynamicCondReport with a fixed title, null
 * extra parameters and autoSearch off. No ReportQueryCondition is built here.
 */
using System.Windows;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.StockManage
{
    public class OtherIOStockMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            MenuFunc.LoadDynamicCondReport("其他出入库报表", true, string.Format("{0}/StockManage/Report/OtherIOStock.gaml", CommonProduct.ProductName), null, parameters.LoadParams, autoSearch: false);
        }
    }
}
