/*
 * Menu command that opens the About page in a modal window. The page path comes from putting a
 * fixed folder prefix into a format string.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 关于菜单。
    /// </summary>
    public class AboutMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/SystemInfo/About.gaml", "IndustryTrade"));
        }
        #endregion
    }
}
