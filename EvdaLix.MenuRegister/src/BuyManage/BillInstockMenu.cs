/*
 * Opens the purchase inbound bill page. A parameter table holding the PURCHASEINSTOCK voucher type
 * as an int, the NORMAL open mode and the caller's permission detail string is handed to
 * PageManager.ShowPage along with the page path.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls.Extensions;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-采购入库单
    /// </summary>
    public class BillInstockMenu : IMenu
    {
        /// <summary>
        /// 采购-采购入库单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject addParams = new HashObject();
            addParams["vchtype"] = (int)VchType.PURCHASEINSTOCK;
            addParams["BillOpenType"] = TBillOpenType.NORMAL;
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // This page file lives in the same BuyManage bills folder as the other purchase bills.
            string url = string.Format("{0}/BuyManage/Bills/BillInstock.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowPage(url, addParams);
        }
    }
}
