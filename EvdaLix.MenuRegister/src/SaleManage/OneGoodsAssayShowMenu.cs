/*
 * Opens the one-in-one-out multi-batch accounting report, taking the condition from
 * ReportQueryCondition.OneGoodsAssayShow and the page from the SaleManage report folder.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 一进一出多批号核算表
    /// </summary>
    public class OneGoodsAssayShowMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // No parameter table is built, so only the condition, path, LoadParams and the flag
            // false reach MenuFunc.LoadMenu.
            MenuFunc.LoadMenu(reportFilters.OneGoodsAssayShow(), string.Format("{0}/SaleManage/Report/OneGoodsAssayShow.gaml", SysDef.appFilePath), parameters.LoadParams, false);
        }
    }
}
