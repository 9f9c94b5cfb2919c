/*
 * Opens BillOtherPayMent.gaml in add mode, handing it vchtype 36 and the caller's powerdetail
 * string through a new parameter hash.
 */
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 货币资金--其他付款（其他零星支出）
    /// </summary>
    public class BillOtherPayMentMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            // Only this vchtype and the page path differ from the other bill menus, which build
            // the same three keys.
            param["vchtype"] = 36;
            param["BillOpenType"] = TBillOpenType.Add;          
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/CAManage/Bills/BillOtherPayMent.gaml", DownPath.IndustryTrade), param);
        }

        #endregion
    }
}
