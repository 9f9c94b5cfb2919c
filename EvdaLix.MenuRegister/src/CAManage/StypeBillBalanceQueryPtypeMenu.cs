/*
 * Builds a ReportQueryCondition from default TBasicParams and takes its per-item Ap bill
 * condition. It then gives that condition with ApAccountQueryPtype.gaml, the letter "S" and the
 * caller's load parameters to MenuFunc.LoadReport.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 往来单据余额查询（应付按存货统计）
    /// </summary>
    public class StypeBillBalanceQueryPtypeMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams tpb = new TBasicParams();
            ReportQueryCondition qc = new ReportQueryCondition(tpb);

            // CtypeBillBalanceQueryPtypeMenu is the "C" counterpart, calling
            // BillReQueryPtypeCondition and opening ReAccountQueryPtype.gaml.
            MenuFunc.LoadReport(qc.BillApQueryPtypeCondition(),
                                        string.Format("{0}/CAManage/Report/ApAccountQueryPtype.gaml", DownPath.IndustryTrade), "S",
                                        parameters.LoadParams, false);
        }
        #endregion
    }

}
