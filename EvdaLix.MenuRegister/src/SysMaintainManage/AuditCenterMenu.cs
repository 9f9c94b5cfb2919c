/*
 * Menu command that opens the bill audit center through the shared dynamic-report loader, instead
 * of through PageManager directly.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using CommonClient.Common;

    /// <summary>
    /// 审核中心。
    /// </summary>
    public class AuditCenterMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            // The caption, the Common-prefixed AuditCenter page path and the caller's LoadParams
            // are passed along with fixed flag values.
            MenuFunc.LoadDynamicCondReport("单据审核中心-A", true, string.Format("{0}/AutoPopup/AuditCenter.gaml", "Common"), null, parameters.LoadParams, false, false);
        }

        #endregion
    }
}
