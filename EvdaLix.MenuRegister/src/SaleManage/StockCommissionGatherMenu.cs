/*
 * Opens the stock commission summary query. StockCommissionGatherCondition supplies the condition,
 * which goes with the page path and LoadParams to MenuFunc.LoadMenu.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 存货提成汇总查询
    /// </summary>
    public class StockCommissionGatherMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // Like the client commission summary, it ends with false and passes no selection field
            // or prompt.
            MenuFunc.LoadMenu(reportFilters.StockCommissionGatherCondition(), string.Format("{0}/SaleManage/Report/Commission/StockCommissionGather.gaml", SysDef.appFilePath), parameters.LoadParams, false);
        }
    }
}
