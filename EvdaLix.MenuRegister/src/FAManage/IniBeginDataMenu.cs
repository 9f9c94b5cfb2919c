/*
 * Opens the IniBeginData dialog modally, with no parameters and no check beforehand, unlike the
 * menus here that first call CheckIniOver.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class IniBeginDataMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/IniBeginData.gaml", "IndustryTrade"));
        }
    }
}
