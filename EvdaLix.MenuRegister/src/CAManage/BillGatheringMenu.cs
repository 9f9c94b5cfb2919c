/*
 * Opens BillGathering.gaml in add mode with vchtype 4 and the caller's powerdetail string, all
 * held in one new parameter hash.
 */
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 销售收款
    /// </summary>
    public class BillGatheringMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject param = new HashObject();
            // Only this number and the page path set this menu apart from the other bill menus in
            // this folder.
            param["vchtype"] = 4;
            param["BillOpenType"] = TBillOpenType.Add;                   
            param["powerdetail"] = parameters.LoadParams.powerDetailStr;
            PageManager.ShowPage(string.Format("{0}/CAManage/Bills/BillGathering.gaml", DownPath.IndustryTrade), param);

        } 
        #endregion
    }
}
