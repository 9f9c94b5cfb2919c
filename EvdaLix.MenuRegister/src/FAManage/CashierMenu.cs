/*
 * Opens the cashier page through a modal query form. When the form raises Ok, the cashier page
 * opens with the form's PageParams, so the conditions chosen in the query carry over.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class CashierMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/CashierQuery.gaml", "IndustryTrade"));
            // The handler reads form.PageParams when Ok fires, not when it is attached.
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/BusinessManage/Cashier.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
