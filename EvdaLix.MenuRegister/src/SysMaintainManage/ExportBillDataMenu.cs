/*
 * Menu command that runs a two-step export. It opens a query form in a modal window, and when that
 * form raises Ok it opens the export page, which receives the query form's own PageParams.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using System.ComponentModel;
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 导出数据的菜单。
    /// </summary>
    public class ExportBillDataMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            Form queryForm = PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/ExportBillDataQuery.gaml", "IndustryTrade"));
            // The export page opens only from this Ok handler. The conditions picked on the query
            // form reach it through queryForm.PageParams.
            queryForm.Ok += delegate(object querySender, CancelEventArgs queryEvent) {
                PageManager.ShowPage(string.Format("{0}/SysMaintainManage/BusinessManage/ExportBillData.gaml", "IndustryTrade"), queryForm.PageParams);
            };
        }

        #endregion
    }
}
