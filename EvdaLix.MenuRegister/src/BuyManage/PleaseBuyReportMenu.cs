/*
 * Opens the requisition detail report through MenuFunc.LoadDynamicCondReport. It passes the title
 * 请购单明细表, the report page path, a table with the permission detail string and a fixed VchCode, and
 * the caller's load parameters.
 */
using CommonClient.Common;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-请购报表菜单
    /// </summary>
    public class PleaseBuyReportMenu : IMenu
    {
        /// <summary>
        /// 采购-请购报表菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject addParams = new HashObject();
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // VchCode is a constant here and is not taken from the caller's parameters.
            addParams["VchCode"] = "00000";
            MenuFunc.LoadDynamicCondReport("请购单明细表", true, string.Format("{0}/BuyManage/Report/PleaseBuyReport.gaml", Assemblys.str_IndustryTrade), addParams, parameters.LoadParams, false);
        }
    }
}
