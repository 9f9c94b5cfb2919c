/*
 * Opens the GZDepartmentMonthPayStruct report through MenuFunc.LoadMenu with false. SelectIndex1
 * is set to -30 before ReportQueryCondition is constructed, the same step
 * GZEmployeMonthPayStructMenu takes for its employee report.
 */
using System.Windows;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.WAManage
{
    public class GZDepartmentMonthPayStructMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            _TBasicParams.SelectIndex1 = -30;
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadMenu(_ReportQueryCondition.DepartmentMonthPayStructReportQueryCondition(), string.Format("{0}/WAManage/Report/GZDepartmentMonthPayStruct.gaml", CommonProduct.ProductName), parameters.LoadParams, false);
           
        }
    }
}
