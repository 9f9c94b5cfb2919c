/*
 * Opens BillWlhx.gaml in add mode, passing vchtype 83 and the caller's powerdetail string in a new
 * parameter hash.
 */
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 往来核销单
    /// </summary>
    public class BillWlhxMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            // This menu shares its keys with the other bill menus; only this number and the page
            // path differ.
            param["vchtype"] = 83;
            param["BillOpenType"] = TBillOpenType.Add;        
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/CAManage/Bills/BillWlhx.gaml", DownPath.IndustryTrade), param);
        }
        #endregion
    }
}
