/*
 * Passes MoneyStreamReadyCondition from a fresh ReportQueryCondition, the MoneyStreamReady page
 * path and the menu's LoadParams to MenuFunc.LoadMenu, which takes over from there.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using System.Windows;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.FAManage
{
    public class MoneyStreamReadyMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion
        public void LoadMenu(MenuParameters parameters)
        {
            // ReportQueryCondition is given a newly created TBasicParams on each call instead of
            // reusing one.
            TBasicParams tBasicParams = new TBasicParams();
            ReportQueryCondition reportQueryCondition = new ReportQueryCondition(tBasicParams);
            // The last argument is false, as in ImportVoucherMenu, and parameters must be non-null
            // because LoadParams is read from it.
            MenuFunc.LoadMenu(reportQueryCondition.MoneyStreamReadyCondition(),
                string.Format("{0}/FAManage/Report/MoneyStreamReady.gaml", "IndustryTrade")
                , parameters.LoadParams, false);
        }
    }
}
