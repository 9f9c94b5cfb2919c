/*
 * Opens the client commission detail report through MenuFunc.LoadReport, using a fresh
 * TBasicParams wrapped in ReportQueryCondition.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.SaleManage
{
    /// <summary>
    /// 客户提成明细表
    /// </summary>
    public class ClientCommissionDetailMenu: IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams entity = new TBasicParams();
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // Besides the path, it passes the literal S, the field name CTypeId and a prompt
            // asking the user to choose one specific client.
            MenuFunc.LoadReport(reportFilters.ClinetCommissionDetailCondition(), string.Format("{0}/SaleManage/Report/Commission/ClientCommissionDetail.gaml", SysDef.appFilePath), "S", "CTypeId", "请选择一个具体客户", parameters.LoadParams, false);
        }
    }
}
