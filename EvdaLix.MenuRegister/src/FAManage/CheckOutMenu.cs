/*
 * Opens the checkout dialog modally, but first asks a new MenuCheckAction whether the opening
 * period has been closed.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class CheckOutMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            MenuCheckAction menuCheckAction = new MenuCheckAction();
            // CheckIniOver is negated, so the error condition is true when the opening period is
            // not closed; the message says it must be closed first.
            UIUtils.CheckError(!menuCheckAction.CheckIniOver(), "必须期初结账后才能使用此功能。");
            PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/CheckOut.gaml", "IndustryTrade"));
        }
    }
}
