/*
 * Builds a ReportQueryCondition from default TBasicParams. It takes the DelyAcountReceiveCondition
 * result and opens DelayAccountReceivable.gaml with the caller's load parameters through
 * MenuFunc.LoadMenu.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Common;
namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 应收往来延期报表
    /// </summary>
    public  class DelayAccountReceivableMenu : IMenu
    {
        #region IMenu 成员
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            ReportQueryCondition qc = new ReportQueryCondition(tpb);
            // LoadMenu takes no mode letter, unlike the LoadReport calls in the balance query
            // menus; ExtendedAPMenu uses the same call shape.
            MenuFunc.LoadMenu(qc.DelyAcountReceiveCondition(),
                                 string.Format("{0}/CAManage/Report/DelayAccountReceivable.gaml", DownPath.IndustryTrade),
                              parameters.LoadParams, false);

        }
        #endregion
    }
}
