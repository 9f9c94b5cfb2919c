/*
 * Opens the OftenVoucher page under FAManage/BusinessManage directly as a page, with no query
 * form, no parameters and no check.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class OftenVoucherMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowPage(string.Format("{0}/FAManage/BusinessManage/OftenVoucher.gaml", "IndustryTrade"));
        }
    }
}
