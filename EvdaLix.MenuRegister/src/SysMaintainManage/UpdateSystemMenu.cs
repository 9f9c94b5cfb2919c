/*
 * Menu command that opens the parameter settings page in a modal window. It passes the caller's
 * power-detail string and a fixed info value.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;
    using Carpa.Collections;

    /// <summary>
    /// 参数设置菜单。
    /// </summary>
    public class UpdateSystemMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            IHashObject pageParams = new HashObject();
            pageParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // info is the string "4", not the number 4. The page receives that exact value on
            // every load.
            pageParams["info"] = "4";
            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/UpdateSystem.gaml", "IndustryTrade"), pageParams);
        }

        #endregion
    }
}
