/*
 * Menu command that opens the report auto-logon settings page in a modal window. The page's
 * relative path lies under the SystemInfo folder of a fixed prefix.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 设置报表自动登录菜单。
    /// </summary>
    public class DalteLinAutoLogonConfigMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/SystemInfo/DalteLinAutoLogonConfig.gaml", "IndustryTrade"));
        }
        #endregion
    }
}
