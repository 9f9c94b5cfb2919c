/*
 * Opens the business account comparison book by passing MenuFunc.LoadReport a condition from a new
 * ReportQueryCondition, the page path and false.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class BusinessAccountComapareMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // Uses the parameterless constructor, where YearFeeMenu passes a TBasicParams instead.
            ReportQueryCondition ReportQuery = new ReportQueryCondition();
            MenuFunc.LoadReport(ReportQuery.BusinessAccountCompareCondition(), string.Format("{0}/FAManage/Report/BusinessAccountCompareBook.gaml", "IndustryTrade"), false);
        }
    }
}
