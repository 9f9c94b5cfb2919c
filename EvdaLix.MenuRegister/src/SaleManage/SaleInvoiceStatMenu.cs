/*
 * Opens the sales invoice statistics report through MenuFunc.LoadReport using
 * InVoiceStatCondition.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 销售发票统计
    /// </summary>
    public class SaleInvoiceStatMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // Passes the literal C in the slot where InvoiceSaleDetailMenu passes 1, with the same
            // trailing false.
            MenuFunc.LoadReport(reportFilters.InVoiceStatCondition(), string.Format("{0}/SaleManage/Report/InVoiceStat.gaml", SysDef.appFilePath),"C", parameters.LoadParams, false);
        }
    }
}
