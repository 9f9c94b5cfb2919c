/*
 * Opens the fixed asset impairment page from the PAManage/Report folder as a page, once the
 * inherited CheckIniOver reports that the opening period is closed.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.PAManage
{
    public class FixedAssetPrepareDevalueMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The negation makes the error condition true while the opening period is still open.
            UIUtils.CheckError(!CheckIniOver(), "期初结账后才能使用此功能。");
            PageManager.ShowPage(string.Format("{0}/PAManage/Report/FixedAssetPrepareDevalue.gaml", "IndustryTrade"));
        }
    }
}
