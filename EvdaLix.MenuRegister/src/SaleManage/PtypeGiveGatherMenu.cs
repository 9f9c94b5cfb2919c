/*
 * Opens the goods gift summary report by passing PtypeSaleGiveGatherCondition, the formatted page
 * path and LoadParams to MenuFunc.LoadMenu.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary> 
    /// 商品赠送汇总表
    /// </summary>
    public class PtypeGiveGatherMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // Mirrors CtypeGiveGatherMenu and differs only in the condition method and the page
            // file.
            MenuFunc.LoadMenu(reportFilters.PtypeSaleGiveGatherCondition(), string.Format("{0}/SaleManage/Report/PtypeSaleGiveGather.gaml", SysDef.appFilePath), parameters.LoadParams, true);
        }
    }
}
