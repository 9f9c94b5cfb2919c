/*
 * Menu command that opens the performance resource viewer page in a modal window. The page's path
 * is formed from a fixed prefix under SystemInfo.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 性能资源管理器菜单。
    /// </summary>
    public class PerformanceViewMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/SystemInfo/PerformanceView.gaml", "IndustryTrade"));
        }
        #endregion
    }
}
