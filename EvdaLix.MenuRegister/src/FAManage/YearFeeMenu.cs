/*
 * Opens the year fee report through MenuFunc.LoadMenu. It passes the YearFeeCondition built from a
 * new TBasicParams, the page path, the caller's LoadParams and false.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class YearFeeMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // Default TBasicParams; nothing is set before the condition is built from it.
            TBasicParams Params = new TBasicParams();
            ReportQueryCondition ReportQuery = new ReportQueryCondition(Params);
            MenuFunc.LoadMenu(ReportQuery.YearFeeCondition(), string.Format("{0}/FAManage/Report/YearFee.gaml", "IndustryTrade"), parameters.LoadParams,false);
        }
    }
}
