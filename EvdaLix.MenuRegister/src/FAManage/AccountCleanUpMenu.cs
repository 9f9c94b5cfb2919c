/*
 * Menu entry that opens the AccountCleanUp page as a regular page and ignores its MenuParameters.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class AccountCleanUpMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            // The format call yields IndustryTrade/FAManage/BusinessManage/AccountCleanUp.gaml.
            PageManager.ShowPage(string.Format("{0}/FAManage/BusinessManage/AccountCleanUp.gaml", "IndustryTrade"));
        }
    }
}
