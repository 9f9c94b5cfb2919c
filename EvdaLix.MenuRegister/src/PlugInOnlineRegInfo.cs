/*
 * Menu command that opens the online registration info page in a modal window. Unlike most of
 * these menus, it uses the Common prefix and the PlugIn folder.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 注册信息。
    /// </summary>
    public class PlugInOnlineRegInfo : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/PlugIn/PlugInOnlineRegInfo.gaml", "Common"));
        }
        #endregion
    }
}
