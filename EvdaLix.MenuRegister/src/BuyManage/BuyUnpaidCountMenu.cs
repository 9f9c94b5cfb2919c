/*
 * Opens the purchase undelivered-quantity report through MenuFunc.LoadDynamicCondReport, passing a
 * caption, the versioned page path, null and parameters.LoadParams; no ReportQueryCondition is
 * built.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    //采购未交数量表
    public class BuyUnpaidCountMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            MenuFunc.LoadDynamicCondReport("采购未交数量表", true, string.Format("{0}/BuyManage/Report/BuyUnpaidCount.gaml",
                MenuFunc.VersionFolder), null, parameters.LoadParams, false);
        }
    }
}
