/*
 * Builds a ReportQueryCondition from default TBasicParams and takes its Ap bill condition. It
 * passes that condition with ApAccountQuery.gaml, the letter "S" and the caller's load parameters
 * to MenuFunc.LoadReport.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 往来单据余额查询（应付）
    /// </summary>
    public class StypeBillBalanceQueryMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            // TBasicParams keeps its defaults here, unlike StypeCSComeAndGoReportMenu, which sets
            // Custom2 first.
            TBasicParams tpb = new TBasicParams();
            ReportQueryCondition qc = new ReportQueryCondition(tpb);
         
            // CtypeBillBalanceQueryMenu makes the "C" form of this call, using
            // BillReQueryCondition and ReAccountQuery.gaml.
            MenuFunc.LoadReport(qc.BillApQueryCondition(),
                                        string.Format("{0}/CAManage/Report/ApAccountQuery.gaml", DownPath.IndustryTrade), "S",
                                        parameters.LoadParams, false);
        }
        #endregion
    }

}
