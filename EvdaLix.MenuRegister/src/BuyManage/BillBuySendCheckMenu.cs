/*
 * Opens the outsourced processing material issue bill page. LoadMenu builds a parameter table with
 * the SENDBUYCHECK voucher type as an int, the NORMAL open mode and the permission detail string,
 * then shows the BillBuySendCheck page through PageManager.ShowPage.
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
    /// 采购-委外加工发料单菜单
    /// </summary>
    public class BillBuySendCheckMenu : IMenu
    {
        /// <summary>
        /// 采购-委外加工发料单菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject addParams = new HashObject();
            // The voucher type is the only value that differs from the other purchase bill menus
            // besides the page path.
            addParams["vchtype"] = (int)VchType.SENDBUYCHECK;
            addParams["BillOpenType"] = TBillOpenType.NORMAL;
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string url = string.Format("{0}/BuyManage/Bills/BillBuySendCheck.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowPage(url, addParams);
        }
    }
}
