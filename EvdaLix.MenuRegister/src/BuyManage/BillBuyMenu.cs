/*
 * Opens the purchase bill page. It passes a parameter table with the PURCHASE voucher type as an
 * int, the NORMAL open mode and the permission detail string from the caller's load parameters to
 * PageManager.ShowPage.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls.Extensions;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-采购单菜单
    /// </summary>
    public class BillBuyMenu : IMenu
    {
        /// <summary>
        /// 采购-采购单菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject addParams = new HashObject();
            addParams["vchtype"] = (int)VchType.PURCHASE;
            addParams["BillOpenType"] = TBillOpenType.NORMAL;
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // The file name BillBuy.gaml is joined to the IndustryTrade root.
            string url = string.Format("{0}/BuyManage/Bills/BillBuy.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowPage(url, addParams);
        }
    }
}
