/*
 * Opens the price-making bill page directly with PageManager.ShowPage rather than through
 * MenuFunc, using a HashObject whose only entry, powerdetail, carries the power detail string from
 * LoadParams.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.BuyManage
{
    public class PriceMakeBillMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var paraMap = new HashObject();
            paraMap["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/BuyManage/Bills/PriceMakeBill.gaml", MenuFunc.VersionFolder), paraMap);
        }
    }
}
