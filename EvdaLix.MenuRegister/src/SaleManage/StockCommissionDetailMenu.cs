/*
 * Opens the stock commission detail query through MenuFunc.LoadReport, built from a fresh
 * ReportQueryCondition.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 存货提成明细查询
    /// </summary>
    public class StockCommissionDetailMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // Passes S, the field PTypeId and a prompt asking for one specific stock item, the
            // same set CommissionCostDetailMenu passes, but with false at the end.
            MenuFunc.LoadReport(reportFilters.StockCommissionDetailCondition(), string.Format("{0}/SaleManage/Report/Commission/StockCommissionDetail.gaml", SysDef.appFilePath), "S", "PTypeId", "请选择一个具体存货", parameters.LoadParams, false);
        }
    }
}
