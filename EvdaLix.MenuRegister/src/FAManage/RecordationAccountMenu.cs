/*
 * Opens the RecordationAccount page modally, but first checks through MenuCheckAction.CheckIniOver
 * and reports an error through UIUtils.CheckError.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using System.Windows;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class RecordationAccountMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            MenuCheckAction iniOver = new MenuCheckAction();

            // The result is negated, so the error condition is true when CheckIniOver returns
            // false, and the message then asks for the opening period to be closed first.
            UIUtils.CheckError(!iniOver.CheckIniOver(), "必须期初结账后才能使用此功能。");
            
            PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/RecordationAccount.gaml", "IndustryTrade"));
        }
    }
}
