/*
 * Opens the purchase expense allotment bill page. It builds a parameter table with the BUYEXPENSE
 * voucher type, the NORMAL open mode and the permission detail string, and shows the page at the
 * BuyManage bills path through PageManager.ShowPage.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls.Extensions;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-费用分摊单菜单
    /// </summary>
    public class BillBuyExpenseAllotMenu : IMenu
    {
        /// <summary>
        /// 采购-费用分摊单菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject addParams = new HashObject();
            // The enum is cast to int, so the page receives the voucher type as a number.
            addParams["vchtype"] = (int)VchType.BUYEXPENSE;
            addParams["BillOpenType"] = TBillOpenType.NORMAL;
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string url = string.Format("{0}/BuyManage/Bills/BillBuyExpenseAllot.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowPage(url, addParams);
        }
    }
}
