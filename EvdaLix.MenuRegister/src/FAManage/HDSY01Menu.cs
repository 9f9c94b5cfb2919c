/*
 * Opens the HDSY01 page under FAManage/BusinessManage directly as a page, with no query form, no
 * parameters and no precondition check.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class HDSY01Menu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowPage(string.Format("{0}/FAManage/BusinessManage/HDSY01.gaml", "IndustryTrade"));
        }
    }
}
