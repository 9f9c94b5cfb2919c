/*
 * Opens the quality inspection bill page under BuyManage. The parameter table carries the
 * QUALITYCHECK voucher type as an int, the NORMAL open mode and the permission detail string, and
 * PageManager.ShowPage receives it together with the page path.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls.Extensions;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-质量检验单菜单
    /// </summary>
    public class BillBuyQMCheckMenu : IMenu
    {
        /// <summary>
        /// 采购-质量检验单菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject addParams = new HashObject();
            // This voucher type tells this menu apart from its sibling bill menus.
            addParams["vchtype"] = (int)VchType.QUALITYCHECK;
            addParams["BillOpenType"] = TBillOpenType.NORMAL;
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string url = string.Format("{0}/BuyManage/Bills/BillBuyQMCheck.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowPage(url, addParams);
        }
    }
}
