/*
 * Menu command that upgrades the account set. It first passes the security-key level check to
 * CheckError, then opens the upgrade page in a modal window.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Common;

    /// <summary>
    /// 升级账套菜单。
    /// </summary>
    public class UpdateAccMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            // The condition is true only when PassLevel is 0, the ordinary key level named in the
            // message.
            UIUtils.CheckError(SysDef.PassLevel == 0, "你的安全钥匙是普通级别，不能进入该功能模块。");

            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/UpdateAcc.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
