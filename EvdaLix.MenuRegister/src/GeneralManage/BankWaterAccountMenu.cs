/*
 * Opens the bank journal. After two setup checks it shows a query-condition dialog modally, and
 * when that dialog's Ok event fires it opens the report page with the collected conditions plus
 * the caller's permission string.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using System.Windows.Controls;


namespace EvdaLix.MenuRegister.GeneralManage
{
    /// <summary>
    /// 菜单注册 银行流水账
    /// </summary>
    public class BankWaterAccountMenu : MenuCheckAction, IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            // The conditions are negated, so each message is tied to the case where CheckIniOver
            // or CheckRPIniOver returns false; the opening-close check comes first.
            UIUtils.CheckError(!base.CheckIniOver(), "还未期初结账，不能使用该模块。");
            UIUtils.CheckError(!base.CheckRPIniOver(), "出纳账还未启用，不能使用该模块。");
            var queryForm = (Form)PageManager.ShowModal("IndustryTrade/GeneralManage/Report/BankWaterAcntQueryCond.gaml");
            queryForm.Ok += delegate
            {
                // If the hidden field's value is null or is not a HashObject, an empty HashObject
                // is used, so the report page still receives the powerdetail key.
                var condition = ((HiddenField)queryForm.FindControl("queryParams")).Value as HashObject ?? new HashObject();
                condition["powerdetail"] = parameters.LoadParams.powerDetailStr;
                PageManager.ShowPage("IndustryTrade/GeneralManage/Report/BankWaterAccount.gaml", condition);
            };
        }

        #endregion
    }
}
