/*
 * Opens the requisition query report via MenuFunc.LoadDynamicCondReport with the title 请购单查询. It
 * passes null for the extra parameter table, so no permission detail string or mode is added.
 */
using CommonClient.Common;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购-请购单查询菜单
    /// </summary>
    public class PleaseBuyDetailMenu : IMenu
    {
        /// <summary>
        /// 采购-请购单查询菜单
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadMenu(MenuParameters parameters)
        {
            MenuFunc.LoadDynamicCondReport("请购单查询", true, string.Format("{0}/BuyManage/Report/PleaseBuyDetail.gaml", Assemblys.str_IndustryTrade), null, parameters.LoadParams, false);
        }
    }
}
