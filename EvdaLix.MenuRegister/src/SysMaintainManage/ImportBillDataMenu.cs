/*
 * Menu command that opens the bill data import page. It uses ShowPage rather than ShowModal, so
 * the page does not open as a modal window.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 导入数据的菜单。
    /// </summary>
    public class ImportBillDataMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {

            PageManager.ShowPage(string.Format("{0}/SysMaintainManage/BusinessManage/ImportBillData.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
