/*
 * Opens the frequently used receivers report as a page rather than a modal dialog, with no extra
 * parameters.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 常用接收人菜单入口加载
    /// </summary>
    public class EverUsedReceiverMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            // Resolves to "IndustryTrade/WorkTable/Report/EverUsedReceiver.gaml" through the path
            // map registered in App.
            PageManager.ShowPage(string.Format("{0}/WorkTable/Report/EverUsedReceiver.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
