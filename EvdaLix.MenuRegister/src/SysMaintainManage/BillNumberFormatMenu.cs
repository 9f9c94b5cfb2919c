/*
 * Menu command that opens the bill-number format page in a modal window. It passes the caller's
 * power-detail string and a starting bill type.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;
    using Carpa.Collections;

    /// <summary>
    /// 设置表单号格式。
    /// </summary>
    public class BillNumberFormatMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            IHashObject pageParams = new HashObject();
            // powerdetail carries the operator's rights string from LoadParams, the same key the
            // other settings menus use.
            pageParams["powerdetail"] = parameters.LoadParams.powerDetailStr;

            // 默认打开采购单。
            pageParams["vchtype"] = 11;

            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/SetBillNumberFormat.gaml", "IndustryTrade"), pageParams);
        }

        #endregion
    }
}
