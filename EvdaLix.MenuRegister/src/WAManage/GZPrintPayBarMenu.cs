/*
 * Opens GZPrintPayBar.gaml via MenuFunc.LoadMenu with PeriodQueryCondition from a default
 * TBasicParams and false. GZWorkProcessDetailMenu uses the same condition for its own page, and
 * neither calls GetPeriod.
 */
using System.Windows;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.WAManage
{
    public class GZPrintPayBarMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);

            MenuFunc.LoadMenu(_ReportQueryCondition.PeriodQueryCondition(), string.Format("{0}/WAManage/Report/GZPrintPayBar.gaml", CommonProduct.ProductName), parameters.LoadParams, false);
        }
    }
}
