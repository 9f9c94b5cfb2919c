/*
 * Opens the online query report as a page rather than a modal dialog, with no extra parameters.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 在线查询报表菜单入口加载
    /// </summary>
    public class OnlineQueryMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            // Resolves to "IndustryTrade/WorkTable/Report/OnlineQuery.gaml".
            PageManager.ShowPage(string.Format("{0}/WorkTable/Report/OnlineQuery.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
