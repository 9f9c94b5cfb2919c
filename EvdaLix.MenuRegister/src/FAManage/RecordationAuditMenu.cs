/*
 * Runs the same CheckIniOver check as RecordationAccountMenu through UIUtils.CheckError, then
 * opens the RecordationAudit page with ShowModal.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using System.Windows;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class RecordationAuditMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            MenuCheckAction iniOver = new MenuCheckAction();

            // CheckError receives true only when CheckIniOver returns false, and then raises the
            // message about closing the opening period first.
            UIUtils.CheckError(!iniOver.CheckIniOver(), "必须期初结账后才能使用此功能。");
            
            PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/RecordationAudit.gaml", "IndustryTrade"));
        }
    }
}
