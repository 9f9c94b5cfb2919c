/*
 * Opens the inquire-price list page: it builds a default TBasicParams, wraps it in a
 * ReportQueryCondition, and passes that object's InQuirePriceSearch() result, the versioned page
 * path and LoadParams to MenuFunc.LoadMenu.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    public class BillInquirePriceListMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams basicParams = new TBasicParams();
            ReportQueryCondition reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadMenu(reportCondition.InQuirePriceSearch(), 
                string.Format("{0}/BuyManage/Bills/BillInquirePriceList.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }
}
