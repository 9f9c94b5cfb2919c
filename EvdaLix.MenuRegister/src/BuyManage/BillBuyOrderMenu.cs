/*
 * Opens the purchase order bill page. LoadMenu puts the BUYORDER voucher type as an int, the
 * NORMAL open mode and the caller's permission detail string into a parameter table, then shows
 * the page through PageManager.ShowPage.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls.Extensions;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-采购订单菜单
    /// </summary>
    public class BillBuyOrderMenu : IMenu
    {
        /// <summary>
        /// 采购-采购订单菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject addParams = new HashObject();
            addParams["vchtype"] = (int)VchType.BUYORDER;
            addParams["BillOpenType"] = TBillOpenType.NORMAL;
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string url = string.Format("{0}/BuyManage/Bills/BillBuyOrder.gaml", Assemblys.str_IndustryTrade);
            // The page reads its voucher type from addParams.
            PageManager.ShowPage(url, addParams);
        }
    }
}
