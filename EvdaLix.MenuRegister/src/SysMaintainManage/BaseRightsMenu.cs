/*
 * Menu command that opens the base-data rights settings page in a modal window. The caller's
 * power-detail string is passed to it as a page parameter.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;
    using CommonClient.Common;
    using Carpa.Collections;

    /// <summary>
    /// 基础数据权限菜单。
    /// </summary>
    public class BaseRightsMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            MenuCheckAction action = new MenuCheckAction();

            IHashObject pageParams = new HashObject();
            // The rights string is copied from LoadParams under the powerdetail key. It is the
            // page's only parameter.
            pageParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/BaseRightsSetNew.gaml", "IndustryTrade"), pageParams);
        }

        #endregion
    }
}
