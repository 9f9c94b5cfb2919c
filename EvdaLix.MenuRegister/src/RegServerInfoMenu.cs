/*
 * Menu command that opens the registration server settings page in a modal window. The path is
 * formed from a fixed prefix under SystemInfo.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 设置注册服务器菜单。
    /// </summary>
    public class RegServerInfoMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/SystemInfo/RegServerInfo.gaml", "IndustryTrade"));
        }
        #endregion
    }
}
