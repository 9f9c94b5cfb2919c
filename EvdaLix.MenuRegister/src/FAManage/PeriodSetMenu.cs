/*
 * Opens the period settings dialog from the FAManage/Report folder modally, with no parameters and
 * nothing done once it closes.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class PeriodSetMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowModal(string.Format("{0}/FAManage/Report/PeriodSet.gaml", "IndustryTrade"));
        }
    }
}
