/*
 * Opens the tally book report. The VoucherCond query form is opened modally, and its Ok event
 * opens TallyBook.gaml with the form's PageParams.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class TallyBookMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // VoucherCond.gaml is also used by VoucherSearchMenu, so a change to that form affects
            // both the tally book and voucher search.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/VoucherCond.gaml", "IndustryTrade"));
            form.Ok += (sender, e) =>
                           {
                               PageManager.ShowPage(string.Format("{0}/FAManage/Report/TallyBook.gaml", "IndustryTrade"), form.PageParams);
                           };
        }


    }
}
