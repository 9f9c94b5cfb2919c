/*
 * Menu command that opens the unique-code rule settings page in a modal window. Its path is built
 * from a fixed prefix under BusinessManage.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 设置唯一码规则。
    /// </summary>
    public class SerialNumRules : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/SerialNumRules.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
