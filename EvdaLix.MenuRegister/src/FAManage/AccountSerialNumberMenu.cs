/*
 * Menu entry that opens the AccountSerialNumber page with ShowModal rather than ShowPage, without
 * using its MenuParameters.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class AccountSerialNumberMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            // Resolves to IndustryTrade/FAManage/BusinessManage/AccountSerialNumber.gaml.
            PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/AccountSerialNumber.gaml", "IndustryTrade"));
        }
    }
}
