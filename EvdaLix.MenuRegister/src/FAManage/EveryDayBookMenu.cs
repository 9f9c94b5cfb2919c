/*
 * Opens the daily book report. The EveryDayQuery form is opened modally with is_Mode preset, and
 * its Ok event opens EveryDayBook.gaml with the form's PageParams.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class EveryDayBookMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject Params = new HashObject();
            // The query form receives the mode value "E". FixedAssetBeLessMenu uses the same key
            // with "D" for its own page.
            Params["is_Mode"] = "E";
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/EveryDayQuery.gaml", "IndustryTrade"), Params);
            form.Ok += (sender, e) =>
                           {
                               PageManager.ShowPage(string.Format("{0}/FAManage/Report/EveryDayBook.gaml", "IndustryTrade"), form.PageParams);
                           };
        }
    }
}
