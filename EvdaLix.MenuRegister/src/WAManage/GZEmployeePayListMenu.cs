/*
 * Opens the monthly wage payment report with its period query starting at index 0.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.WAManage
{
    /// <summary>
    /// 工资发放月报表
    /// </summary>
    public class GZEmployeePayListMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // No CheckIniOver call runs here, unlike in GZInputPayDetailMenu and GZPayAllotMenu,
            // although this class also derives from MenuCheckAction.
            TBasicParams entity = new TBasicParams();
            entity.SelectIndex = 0;
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);
            MenuFunc.LoadMenu(reportFilters.PeriodQueryCondition(), string.Format("{0}/WAManage/Report/GZEmployePayList.gaml", SysDef.appFilePath), parameters.LoadParams, false);
        }
    }
}
