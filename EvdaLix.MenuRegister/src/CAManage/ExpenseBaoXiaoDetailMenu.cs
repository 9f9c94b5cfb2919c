/*
 * Opens ExpenseBaoXiaoDetail.gaml through MenuFunc.LoadDynamicCondReport with a fixed title, no
 * extra hash, and the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 费用报销明细表
    /// </summary>
    public class ExpenseBaoXiaoDetailMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            // BorrowMoneyDetailMenu makes the same call, with null for the extra hash and false
            // for both trailing flags; only the title and path differ.
            MenuFunc.LoadDynamicCondReport("费用报销明细表", true,
                                        string.Format("{0}/CAManage/Report/ExpenseBaoXiaoDetail.gaml", DownPath.IndustryTrade),
                                        null, parameters.LoadParams, false, false);
        }
        #endregion
    }
}
