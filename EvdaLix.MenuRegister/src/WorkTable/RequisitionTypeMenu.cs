/*
 * Opens the leave request type settings page as a modal dialog, with no extra parameters.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// OA请假申请单类型设置菜单入口加载
    /// </summary>
    public class RequisitionTypeMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            // Resolves to
            // "IndustryTrade/WorkTable/BusinessManage/OABaseInfo/RequisitionType.gaml".
            PageManager.ShowModal(string.Format("{0}/WorkTable/BusinessManage/OABaseInfo/RequisitionType.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
