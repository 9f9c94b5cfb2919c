/*
 * Opens the purchase advice report with a date range preset from DefaultDate, then passes the
 * resulting condition, the versioned page path and LoadParams to MenuFunc.LoadMenu.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    //采购建议表
    public class BuyAdviceMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            // Both dates are set on basicParams before the ReportQueryCondition is constructed
            // from it.
            basicParams.BeginDate = DefaultDate.GetDefaultBeginDate();
            basicParams.EndDate = DefaultDate.GetDefaultEndDate();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadMenu(reportCondition.BuyAdviceCondition(), string.Format("{0}/BuyManage/Report/BuyAdvice.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }
}
