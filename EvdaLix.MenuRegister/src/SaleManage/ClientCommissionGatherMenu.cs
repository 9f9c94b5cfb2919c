/*
 * Opens the client commission summary report. A fresh TBasicParams is wrapped in
 * ReportQueryCondition, and its gather condition goes with the page path to MenuFunc.LoadMenu.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 客户提成汇总表
    /// </summary>
    public class ClientCommissionGatherMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // Unlike the detail report, no selection field or prompt is passed here.
            MenuFunc.LoadMenu(reportFilters.ClinetCommissionGatherCondition(), string.Format("{0}/SaleManage/Report/Commission/ClientCommissionGather.gaml", SysDef.appFilePath), parameters.LoadParams, false);
        }
    }
}
