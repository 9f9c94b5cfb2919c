/*
 * Opens the invoice sales detail report through MenuFunc.LoadReport with the invoice detail
 * condition.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 发票销售明细表
    /// </summary>
    public class InvoiceSaleDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // This overload takes one literal, 1, between the path and LoadParams, where the
            // commission detail menus pass three arguments.
            MenuFunc.LoadReport(reportFilters.InvoiceSaleDetaillCondition(), string.Format("{0}/SaleManage/Report/InvoiceSaleDetail.gaml", SysDef.appFilePath), "1", parameters.LoadParams, false);
        }
    }
}
