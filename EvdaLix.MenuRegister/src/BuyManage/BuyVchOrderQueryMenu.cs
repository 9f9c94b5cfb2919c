/*
 * Opens the purchase order query report through MenuFunc.LoadDynamicCondReport. It passes the
 * title 采购订单查询, the report page path, a table with the permission detail string and a cMode of
 * "I", and the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-采购订单查询菜单
    /// </summary>
    public class BuyVchOrderQueryMenu : IMenu
    {
        /// <summary>
        /// 采购-采购订单查询菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject addParams = new HashObject();
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // "I" is the same mode string that BuyVchOrderStatMenu passes to LoadOrderMul.
            addParams["cMode"] = "I";
            MenuFunc.LoadDynamicCondReport("采购订单查询", true,string.Format("{0}/BuyManage/Report/BuyVchOrderQuery.gaml", Assemblys.str_IndustryTrade), addParams, parameters.LoadParams, false);
        }
    }
}
