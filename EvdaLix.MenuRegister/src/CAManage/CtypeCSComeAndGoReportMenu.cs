/*
 * Sets Custom2 to 1 on a new TBasicParams and builds a ReportQueryCondition from it. It asks for
 * the SC condition with "C" and opens CTypeComeAndGo.gaml through MenuFunc.LoadReport with the
 * same letter and the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 往来往来客户流水总账
    /// </summary>
    public class CtypeCSComeAndGoReportMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            // Custom2 is assigned before tpb reaches the ReportQueryCondition constructor;
            // StypeCSComeAndGoReportMenu does the same.
            tpb.Custom2 = 1;
            ReportQueryCondition qc = new ReportQueryCondition(tpb);
          
            // The letter "C" is passed twice, once to SCQueryCondition and once to LoadReport, and
            // the two uses are kept in step.
            MenuFunc.LoadReport(qc.SCQueryCondition("C"),
                                        string.Format("{0}/CAManage/Report/CTypeComeAndGo.gaml", DownPath.IndustryTrade), "C",
                                        parameters.LoadParams, false);
        }
        #endregion
    }

}
