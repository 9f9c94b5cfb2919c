/*
 * Opens BillPayMent.gaml in add mode with vchtype 66 and the caller's powerdetail string, placed
 * in a fresh parameter hash.
 */
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 货币资金--付款单
    /// </summary>
    public class BillPayMentMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            // The other bill menus use the same keys, so this number and the path are the only
            // values specific to this menu.
            param["vchtype"] = 66;
            param["BillOpenType"] = TBillOpenType.Add;      
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/CAManage/Bills/BillPayMent.gaml", DownPath.IndustryTrade), param);
        } 
        #endregion
    }
}
