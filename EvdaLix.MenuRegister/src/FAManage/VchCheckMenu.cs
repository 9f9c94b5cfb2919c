/*
 * Opens the voucher check page. A modal query form collects the conditions, and its Ok event opens
 * VchCheck.gaml with the form's PageParams.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class VchCheckMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The query form starts without parameters.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/VchCheckQuery.gaml", "IndustryTrade"));
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/BusinessManage/VchCheck.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
