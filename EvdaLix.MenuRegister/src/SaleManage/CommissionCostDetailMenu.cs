/*
 * Opens the commission amount detail query by handing its condition, the page path and the
 * caller's LoadParams to MenuFunc.LoadReport.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 提成金额明细查询
    /// </summary>
    public class CommissionCostDetailMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // Asks for one specific stock item through the PTypeId field and prompt, and ends with
            // true where the client and stock commission detail menus pass false.
            MenuFunc.LoadReport(reportFilters.CommissionCostDetailCondition(), string.Format("{0}/SaleManage/Report/Commission/CommissionCostDetail.gaml", SysDef.appFilePath), "S", "PTypeId", "请选择一个具体存货", parameters.LoadParams,true);
        }
    }
}
