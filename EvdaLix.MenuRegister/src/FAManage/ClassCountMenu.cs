/*
 * Opens the class count report. A modal query form gathers the conditions, and its Ok event opens
 * the report page with the form's PageParams.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class ClassCountMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The "{0}" placeholder always receives the fixed "IndustryTrade" folder, so the path
            // is "IndustryTrade/FAManage/Report/ClassCountQuery.gaml".
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/ClassCountQuery.gaml", "IndustryTrade"));
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/ClassCount.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
