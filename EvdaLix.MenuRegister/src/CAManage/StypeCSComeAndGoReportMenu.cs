/*
 * Sets Custom2 to 1 on a new TBasicParams and builds a ReportQueryCondition from it. It asks for
 * the SC condition with "S" and opens BTypeComeAndGo.gaml through MenuFunc.LoadReport with the
 * same letter and the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 往来往来供应商流水总账
    /// </summary>
    public class StypeCSComeAndGoReportMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            // Custom2 is assigned before tpb is handed to the constructor, matching
            // CtypeCSComeAndGoReportMenu.
            tpb.Custom2 = 1;
            ReportQueryCondition qc = new ReportQueryCondition(tpb);

            // "S" goes to both SCQueryCondition and LoadReport; the "C" menu passes its letter to
            // both calls in the same way.
            MenuFunc.LoadReport(qc.SCQueryCondition("S"),
                                        string.Format("{0}/CAManage/Report/BTypeComeAndGo.gaml", DownPath.IndustryTrade), "S",
                                        parameters.LoadParams, false);
        }
        #endregion
    }
}
