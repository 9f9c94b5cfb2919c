/*
 * Opens BillIniSettle.gaml in add mode, handing it vchtype 204 and the caller's powerdetail string
 * through a new parameter hash.
 */
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 往来科目期初余额录入
    /// </summary>
    public class BillIniSettleMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            // This vchtype and the page path are the only values that differ from the sibling bill
            // menus.
            param["vchtype"] = 204;
            param["BillOpenType"] = TBillOpenType.Add;
            param["powerdetail"] = parameters.LoadParams.powerDetailStr; 
            PageManager.ShowPage(string.Format("{0}/CAManage/Bills/BillIniSettle.gaml", DownPath.IndustryTrade), param);
        } 
        #endregion
    }
}
