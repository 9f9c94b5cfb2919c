/*
 * Opens the purchase requisition bill page. It fills a parameter table with the PLEASEBUY voucher
 * type as an int, the NORMAL open mode and the caller's permission detail string, and passes it
 * with the page path to PageManager.ShowPage.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls.Extensions;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-请购单菜单
    /// </summary>
    public class BillBuyRequisitionMenu : IMenu
    {
        /// <summary>
        /// 采购-请购单菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject addParams = new HashObject();
            addParams["vchtype"] = (int)VchType.PLEASEBUY;
            addParams["BillOpenType"] = TBillOpenType.NORMAL;
            // Permissions pass through from the menu's load parameters.
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string url = string.Format("{0}/BuyManage/Bills/BillBuyRequisition.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowPage(url, addParams);
        }
    }
}
