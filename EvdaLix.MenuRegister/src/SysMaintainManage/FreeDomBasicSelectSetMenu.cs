/*
 * Menu command that opens the custom label settings page in a modal window. The only parameter it
 * passes is the caller's power-detail string.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;
    using Carpa.Collections;

    /// <summary>
    /// 自定义标签设置。
    /// </summary>
    public class FreeDomBasicSelectSetMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            IHashObject pageParams = new HashObject();
            // The operator's rights string is forwarded from LoadParams under powerdetail.
            pageParams["powerdetail"] = parameters.LoadParams.powerDetailStr;

            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/FreeDomBasicSelectSet.gaml", "IndustryTrade"), pageParams);
        }

        #endregion
    }
}
