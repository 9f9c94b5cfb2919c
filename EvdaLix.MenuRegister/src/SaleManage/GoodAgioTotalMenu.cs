/*
 * Opens the goods discount summary report. GoodAgioTotalCondition supplies the query condition,
 * and MenuFunc.LoadMenu receives it with the page path and LoadParams.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 商品折扣汇总表
    /// </summary>
    public class GoodAgioTotalMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // The trailing true matches the gift summary menus and differs from the stock
            // commission summary, which passes false.
            MenuFunc.LoadMenu(reportFilters.GoodAgioTotalCondition(), string.Format("{0}/SaleManage/Report/GoodAgioTotal.gaml", SysDef.appFilePath), parameters.LoadParams, true);
        }
    }
}
