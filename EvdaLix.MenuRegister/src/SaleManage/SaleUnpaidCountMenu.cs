/*
 * Opens the sales undelivered quantity table through MenuFunc.LoadDynamicCondReport, like
 * SaleMaoLiDetailMenu.
 */
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 销售未交数量表
    /// </summary>
    public class SaleUnpaidCountMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // No parameter table is built, so null goes in its place, and both trailing flags are
            // false.
            MenuFunc.LoadDynamicCondReport("销售未交数量表", true, string.Format("{0}/SaleManage/Report/SaleUnpaidCount.gaml", SysDef.appFilePath), null, parameters.LoadParams, false, false);
        }
    }
}
