/*
 * Opens BorrowMoneyDetail.gaml through MenuFunc.LoadDynamicCondReport with a fixed title, no extra
 * hash, and the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 借款单明细表
    /// </summary>
    public class BorrowMoneyDetailMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            // The fourth argument is null here, whereas StocksGoodsInfQryMenu passes a hash
            // carrying cMode; both pass false for the last two flags.
            MenuFunc.LoadDynamicCondReport("借款单明细表", true,
                                        string.Format("{0}/CAManage/Report/BorrowMoneyDetail.gaml", DownPath.IndustryTrade),
                                        null, parameters.LoadParams, false, false);
        }
        #endregion
    }
}
