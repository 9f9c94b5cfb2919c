/*
 * Opens the customer gift summary report by passing the BtypeSaleGiveGatherCondition result and
 * the formatted page path to MenuFunc.LoadMenu.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 客户赠送汇总表
    /// </summary>
    public class CtypeGiveGatherMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // With appFilePath set to a root R, the page resolves to
            // R/SaleManage/Report/CtypeSaleGiveGather.gaml.
            MenuFunc.LoadMenu(reportFilters.BtypeSaleGiveGatherCondition(), string.Format("{0}/SaleManage/Report/CtypeSaleGiveGather.gaml", SysDef.appFilePath), parameters.LoadParams, true);
        }
    }
}
