/*
 * Runs in two steps: ShowModal opens the AtypeBalanceQuery dialog, and a handler on that dialog's
 * Ok event then opens the AtypeBalance report page.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class AtypeBalanceMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AtypeBalanceQuery.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // PageParams is read when Ok fires, not when the handler is attached, so the
                // report receives the dialog's values at that moment.
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AtypeBalance.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
