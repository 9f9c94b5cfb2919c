/*
 * Opens the GZPieceWorkQuery report. The period from GetPeriod, inherited from MenuCheckAction, is
 * stored in SelectIndex before ReportQueryCondition is built, and
 * DepartmentPeriodReportQueryCondition is then passed to MenuFunc.LoadMenu with false.
 */
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.WAManage
{
    public class GZPieceWorkQueryMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();

            int per = GetPeriod();
            _TBasicParams.SelectIndex = per;

            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);

            MenuFunc.LoadMenu(_ReportQueryCondition.DepartmentPeriodReportQueryCondition(), string.Format("{0}/WAManage/Report/GZPieceWorkQuery.gaml", CommonProduct.ProductName), parameters.LoadParams, false);
        }
    }
}
