/*
 * Menu command that opens the rights settings page in a modal window. It first passes a
 * security-key level check to CheckError, then forwards the caller's power-detail string.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Common;
    using Carpa.Collections;

    /// <summary>
    /// 权限设置菜单。
    /// </summary>
    public class SetRightMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            // CheckError receives true when PassLevel is 0, together with a message that an
            // ordinary-level key cannot enter this module.
            UIUtils.CheckError(SysDef.PassLevel == 0, "你的安全钥匙是普通级别，不能进入该功能模块。");

            IHashObject pageParams = new HashObject();
            pageParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/SetRight.gaml", "IndustryTrade"), pageParams);
        }

        #endregion
    }
}
