/*
 * Opens BillMoneyChange.gaml in add mode, passing vchtype 77 and the caller's powerdetail string
 * in a new parameter hash.
 */
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 货币资金--资金交拆
    /// </summary>
    public class BillMoneyChangeMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            // Apart from the page path, this vchtype is the only value that sets this menu apart
            // from its siblings.
            param["vchtype"] = 77;
            param["BillOpenType"] = TBillOpenType.Add;          
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/CAManage/Bills/BillMoneyChange.gaml", DownPath.IndustryTrade), param);
        }
        #endregion
    }
}
