/*
 * Opens the purchase return bill page. LoadMenu fills a parameter table with the PURCHASERTN
 * voucher type as an int, the NORMAL open mode and the caller's permission detail string, then
 * passes it with the page path to PageManager.ShowPage.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls.Extensions;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-采购退货单菜单
    /// </summary>
    public class BillBuyBackMenu : IMenu
    {
        /// <summary>
        /// 采购-采购退货单菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject addParams = new HashObject();
            addParams["vchtype"] = (int)VchType.PURCHASERTN;
            addParams["BillOpenType"] = TBillOpenType.NORMAL;
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // The page path is rooted at Assemblys.str_IndustryTrade, like every other menu in
            // these files.
            string url = string.Format("{0}/BuyManage/Bills/BillBuyBack.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowPage(url, addParams);
        }
    }
}
