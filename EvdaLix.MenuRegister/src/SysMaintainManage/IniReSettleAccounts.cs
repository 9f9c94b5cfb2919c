/*
 * Menu command that opens the reverse-settlement page in a modal window. The page path is built
 * from a fixed prefix under BusinessManage.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 反结账。
    /// </summary>
    public class IniReSettleAccounts : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/IniReSettleAccounts.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
