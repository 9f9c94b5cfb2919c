/*
 * Menu command that opens the opening-balance settlement page in a modal window. The page path is
 * formed under BusinessManage from a fixed prefix.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 期初结账。
    /// </summary>
    public class IniSettleAccounts : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/IniSettleAccounts.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
