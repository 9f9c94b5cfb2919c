/*
 * Opens the GZDepartmentPayStruct report. The period returned by GetPeriod, inherited from
 * MenuCheckAction, goes into SelectIndex and -30 into SelectIndex1 before ReportQueryCondition is
 * built; MenuFunc.LoadMenu then receives the condition and false.
 */
using System.Windows;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.WAManage
{
    public class GZDepartmentPayStructMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            int per = GetPeriod();
            _TBasicParams.SelectIndex1 = -30;
            _TBasicParams.SelectIndex = per;
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);
            MenuFunc.LoadMenu(_ReportQueryCondition.DepartmentPayStructReportQueryCondition(), string.Format("{0}/WAManage/Report/GZDepartmentPayStruct.gaml", CommonProduct.ProductName), parameters.LoadParams, false);
           
        }
    }
}
