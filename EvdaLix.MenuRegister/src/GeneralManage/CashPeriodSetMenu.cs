/*
 * Opens the dialog for setting the cashier start period modally once the opening-close check
 * passes; parameters is not used.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.GeneralManage
{
    /// <summary>
    /// 菜单注册 设置启用期间。主要用于，在哪期间录入期初。
    /// </summary>
    public class CashPeriodSetMenu : MenuCheckAction,IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            // The only precondition checked here is CheckIniOver; CheckRPIniOver is not consulted,
            // so this dialog is reachable before the cashier is enabled.
            UIUtils.CheckError(!base.CheckIniOver(), "还未期初结账，不能使用该模块。");
            PageManager.ShowModal("IndustryTrade/GeneralManage/BusinessManage/CashPeriodSet.gaml");
        }

        #endregion
    }
}
