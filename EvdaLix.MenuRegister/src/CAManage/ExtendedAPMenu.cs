/*
 * Builds a ReportQueryCondition from default TBasicParams. It takes ExtendedAPCondition and opens
 * ExtendedAP.gaml through MenuFunc.LoadMenu with the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 应付往来延期报表
    /// </summary>
    public class ExtendedAPMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            ReportQueryCondition qc = new ReportQueryCondition(tpb);

            // The call shape matches DelayAccountReceivableMenu: a condition, a page path,
            // LoadParams and false, with no mode letter.
            MenuFunc.LoadMenu(qc.ExtendedAPCondition(),
                                        string.Format("{0}/CAManage/Report/ExtendedAP.gaml", DownPath.IndustryTrade),
                                           parameters.LoadParams, false);
        }
        #endregion
    }
}
