/*
 * Menu command that opens the page for setting the bill-summary update task in a modal window. The
 * page is under BusinessManage.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 设置修改单据摘要任务。
    /// </summary>
    public class SetUpdateBillInfoTask : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/SetUpdateBillInfoTask.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
