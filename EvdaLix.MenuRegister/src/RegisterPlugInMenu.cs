/*
 * Menu command that opens the product registration page in a modal window. The page's .gaml path
 * lies under the PlugIn folder.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 产品注册。
    /// </summary>
    public class RegisterPlugInMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/PlugIn/PlugInRegister.gaml", "IndustryTrade"));
        }
        #endregion
    }
}
