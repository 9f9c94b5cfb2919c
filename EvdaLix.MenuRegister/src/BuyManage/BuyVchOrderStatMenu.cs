/*
 * Holds two menus for the purchase order statistics report that differ only in the page they load
 * and one extra trailing argument. Both call MenuFunc.LoadOrderMul with mode "I", the report page
 * path, true, the caller's load parameters and false; the by-bill variant also passes 1.
 */
using CommonClient.Common;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-采购订单统计表菜单
    /// </summary>
    public class BuyVchOrderStatMenu : IMenu
    {
        /// <summary>
        /// 采购-采购订单统计表菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            MenuFunc.LoadOrderMul("I", string.Format("{0}/BuyManage/Report/BuyVchOrderStat.gaml", Assemblys.str_IndustryTrade), true, parameters.LoadParams, false);
        }
    }

    /// <summary>
    /// 采购-采购订单统计表菜单按单据
    /// </summary>
    public class BuyVchOrderStatBillDetailMenu : IMenu
    {
        /// <summary>
        /// 采购-采购订单统计表菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            // The trailing 1 is the only argument besides the page path that differs from the
            // summary menu's call.
            MenuFunc.LoadOrderMul("I", string.Format("{0}/BuyManage/Report/BuyVchOrderStatBillDetail.gaml", Assemblys.str_IndustryTrade), true, parameters.LoadParams, false, 1);
        }
    }
}
