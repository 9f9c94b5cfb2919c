/*
 * Builds a ReportQueryCondition from default TBasicParams and takes its per-item bill condition.
 * It then passes that condition with ReAccountQueryPtype.gaml, the letter "C" and the caller's
 * load parameters to MenuFunc.LoadReport.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 往来单据余额查询（应收按存货统计）
    /// </summary>
    public class CtypeBillBalanceQueryPtypeMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            ReportQueryCondition qc = new ReportQueryCondition(tpb);

            // The "S" counterpart, StypeBillBalanceQueryPtypeMenu, calls BillApQueryPtypeCondition
            // and opens ApAccountQueryPtype.gaml.
            MenuFunc.LoadReport(qc.BillReQueryPtypeCondition(),
                                        string.Format("{0}/CAManage/Report/ReAccountQueryPtype.gaml", DownPath.IndustryTrade), "C",
                                        parameters.LoadParams, false);
        }
        #endregion
    }

}
