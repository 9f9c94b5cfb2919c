/*
 * Opens the voucher search page. The shared VoucherCond query form is opened modally, and its Ok
 * event opens VoucherSearch.gaml from the BusinessManage folder with the form's PageParams.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class VoucherSearchMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The condition form lives in FAManage/Report, while the results page lives in
            // FAManage/BusinessManage.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/VoucherCond.gaml", "IndustryTrade"));
            form.Ok += (sender, e) =>
                           {
                               PageManager.ShowPage(string.Format("{0}/FAManage/BusinessManage/VoucherSearch.gaml", "IndustryTrade"), form.PageParams);
                           };
        }
    }
}
