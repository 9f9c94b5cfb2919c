/*
 * Builds a condition through ReportQueryCondition and hands it to MenuFunc.LoadMenu along with the
 * ImportVoucher page path and the menu's LoadParams, so page opening is left to MenuFunc.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class ImportVoucherMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            // A new TBasicParams is built on each call and wrapped by ReportQueryCondition, so no
            // state is shared between calls.
            TBasicParams tBasicParams = new TBasicParams();
            ReportQueryCondition reportQueryCondition = new ReportQueryCondition(tBasicParams);
            // parameters is dereferenced here, so a null MenuParameters throws
            // NullReferenceException before anything opens.
            MenuFunc.LoadMenu(reportQueryCondition.ImportVoucherCondition(),
                string.Format("{0}/FAManage/BusinessManage/ImportVoucher.gaml", "IndustryTrade")
                , parameters.LoadParams, false);
        }
    }

}
