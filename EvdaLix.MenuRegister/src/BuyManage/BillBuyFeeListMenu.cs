/*
 * Opens the purchase fee quotation bill page. It passes a parameter table holding the CPURCHASEFEE
 * voucher type as an int, the NORMAL open mode and the caller's permission detail string to
 * PageManager.ShowPage, together with the BuyManage bills page path.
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
    /// 采购-费用报价单菜单
    /// </summary>
    public class BillBuyFeeListMenu : IMenu
    {
        /// <summary>
        /// 采购-费用报价单菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject addParams = new HashObject();
            addParams["vchtype"] = (int)VchType.CPURCHASEFEE;
            addParams["BillOpenType"] = TBillOpenType.NORMAL;
            // powerdetail is copied unchanged from the caller's load parameters.
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string url = string.Format("{0}/BuyManage/Bills/BillBuyFeeList.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowPage(url, addParams);
        }
    }
}
