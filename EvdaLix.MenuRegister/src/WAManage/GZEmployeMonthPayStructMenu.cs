/*
 * Opens the GZEmployeMonthPayStruct report via MenuFunc.LoadMenu with false.
 * EmployeePayStructReportQueryCondition is built from TBasicParams whose SelectIndex1 is first set
 * to -30, as in GZDepartmentMonthPayStructMenu.
 */
using System.Windows;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.WAManage
{
    public class GZEmployeMonthPayStructMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            _TBasicParams.SelectIndex1 = -30;
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadMenu(_ReportQueryCondition.EmployeePayStructReportQueryCondition(), string.Format("{0}/WAManage/Report/GZEmployeMonthPayStruct.gaml", CommonProduct.ProductName), parameters.LoadParams, false);
           
        }
    }
}
