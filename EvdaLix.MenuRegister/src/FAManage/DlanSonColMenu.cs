/*
 * Opens a report in two steps. A modal form loaded from DlaSonColQuery.gaml takes the conditions,
 * and its Ok event opens DlaSonCol.gaml with the form's PageParams.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class DlanSonColMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The page files are named DlaSonCol, not DlanSonCol like the class, so a change to
            // the paths must keep the DlaSonCol names.
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/DlaSonColQuery.gaml", "IndustryTrade"));
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/DlaSonCol.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
