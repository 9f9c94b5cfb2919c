/*
 * Opens BillLoan.gaml in add mode with vchtype 144 and the caller's powerdetail string, collected
 * in a fresh parameter hash.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 个人往来--借款单
    /// </summary>
    public class BillLoanMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            // The keys match the other bill menus; only this number and the page path are specific
            // to this one.
            param["vchtype"] = 144;
            param["BillOpenType"] = TBillOpenType.Add;          
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/CAManage/Bills/BillLoan.gaml", DownPath.IndustryTrade), param);
        }
        #endregion
    }
}
