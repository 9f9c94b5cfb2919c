/*
 * Opens the cash opening-balance entry dialog modally once the opening-close check passes; nothing
 * is read from parameters.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.GeneralManage
{
    /// <summary>
    ///菜单注册 现金期初录入。主要用于出纳业务现金期初录入
    /// </summary>
    public class BeginCashSetMenu :MenuCheckAction, IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            // This is the only gate here; unlike the journal menus, the cashier check
            // CheckRPIniOver is not applied before showing the dialog.
            UIUtils.CheckError(!base.CheckIniOver(), "还未期初结账，不能使用该模块。");
            PageManager.ShowModal("IndustryTrade/GeneralManage/BusinessManage/BeginCashSet.gaml");
        }

        #endregion
    }
}
