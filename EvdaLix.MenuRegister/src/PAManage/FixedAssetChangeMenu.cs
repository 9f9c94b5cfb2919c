/*
 * Opens the fixed asset change page as a page, not a dialog, once the inherited CheckIniOver
 * reports that the opening period is closed.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.PAManage
{
    public class FixedAssetChangeMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The negated result makes the error condition true while the opening period is open.
            UIUtils.CheckError(!CheckIniOver(), "期初结账后才能使用此功能。");
            PageManager.ShowPage(string.Format("{0}/PAManage/BusinessManage/FixedAssetChange.gaml", "IndustryTrade"));
        }
    }
}
