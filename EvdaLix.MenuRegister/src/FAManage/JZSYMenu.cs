/*
 * Opens the JZSY dialog modally, after a new MenuCheckAction has been asked through CheckIniOver
 * whether the opening period has been closed.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class JZSYMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            MenuCheckAction menuCheckAction = new MenuCheckAction();
            // The condition is true while the opening period is still open; the message states
            // that closing must come first.
            UIUtils.CheckError(!menuCheckAction.CheckIniOver(), "必须期初结账后才能使用此功能。");
            PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/JZSY.gaml", "IndustryTrade"));
        }
    }
}
