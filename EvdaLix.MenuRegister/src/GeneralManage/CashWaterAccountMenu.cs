/*
 * Opens the cash journal. It runs the same two setup checks as the bank journal, shows the cash
 * query-condition dialog modally, and on Ok opens the report page with the conditions and
 * permission string.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.GeneralManage
{
    /// <summary>
    /// 菜单注册 现金流水账
    /// </summary>
    public class CashWaterAccountMenu : MenuCheckAction, IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {

            UIUtils.CheckError(!base.CheckIniOver(), "还未期初结账，不能使用该模块。");
            UIUtils.CheckError(!base.CheckRPIniOver(), "出纳账还未启用，不能使用该模块。");
            // The condition dialog differs from the bank journal's; the report page opened later
            // is BankWaterAccount.gaml, the same page BankWaterAccountMenu opens.
            var queryForm = (Form)PageManager.ShowModal("IndustryTrade/GeneralManage/Report/CashWaterAcntQueryCond.gaml");
            queryForm.Ok += delegate
            {
                // If the value is null or not a HashObject, an empty HashObject is used, so
                // powerdetail is still added before the page opens.
                var condition = ((HiddenField)queryForm.FindControl("queryParams")).Value as HashObject ?? new HashObject();
                condition["powerdetail"] = parameters.LoadParams.powerDetailStr;
                PageManager.ShowPage("IndustryTrade/GeneralManage/Report/BankWaterAccount.gaml", condition);
            };
        }

        #endregion
    }
}
