/*
 * Menu command that opens the page showing how licensed customers use the product, in a modal
 * window. The path is built under the PlugIn folder.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 授权客户使用情况。
    /// </summary>
    public class PlugInUserPower : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/PlugIn/PlugInUserPower.gaml", "IndustryTrade"));
        }
        #endregion
    }
}
