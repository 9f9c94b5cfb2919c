/*
 * Opens the detail count report. A modal query form collects the conditions, and its Ok event
 * opens the report page with the form's PageParams.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class DetailCountMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The query form gets no parameter object, so it starts from its own defaults.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/DetailCountQuery.gaml", "IndustryTrade"));
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/DetailCount.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
