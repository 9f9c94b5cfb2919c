/*
 * Menu command that builds the system event-log query condition and passes it to the shared menu
 * loader, together with the ExportToJS page path and the caller's LoadParams.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using CommonClient.Common;

    /// <summary>
    /// 总体功能的菜单。
    /// </summary>
    public class ExportToJSMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            // 显示查询窗口。
            ReportQueryCondition condition = new ReportQueryCondition();
            // SysEventLogCondition supplies the query window's conditions. The final false is
            // passed unchanged to MenuFunc.LoadMenu.
            MenuFunc.LoadMenu(condition.SysEventLogCondition(), string.Format("{0}/SysMaintainManage/BusinessManage/ExportToJS.gaml", "IndustryTrade"), parameters.LoadParams, false);
        }

        #endregion
    }
}
