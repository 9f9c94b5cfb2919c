/*
 * Menu command that opens the multi-level bill audit settings page as a regular page, not a modal
 * one. It passes the caller's rights string and three fixed starting values.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;
    using Carpa.Collections;

    /// <summary>
    /// 多级审核总类。
    /// </summary>
    public class MultiLevelAuditMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            IHashObject pageParams = new HashObject();
            pageParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // Vchtypes 1, an empty AVchName and FVchType 0 are fixed values. They are the same on
            // every load.
            pageParams["Vchtypes"] = 1;
            pageParams["AVchName"] = "";
            pageParams["FVchType"] = 0;

            PageManager.ShowPage(string.Format("{0}/SysMaintainManage/BusinessManage/BillAuditConfig.gaml", "IndustryTrade"), pageParams);
        }

        #endregion
    }
}
