/*
 * Opens the commission amount summary query, taking its condition from a new ReportQueryCondition
 * over a freshly constructed TBasicParams.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 提成金额汇总查询
    /// </summary>
    public class CommissionCostGatherMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // The final argument is true, matching CommissionCostDetailMenu but not the client and
            // stock commission summary menus, which pass false.
            MenuFunc.LoadMenu(reportFilters.CommissionCostGatherCondition(), string.Format("{0}/SaleManage/Report/Commission/CommissionCostGather.gaml", SysDef.appFilePath), parameters.LoadParams,true);
        }
    }
}
