/*
 * Builds a ReportQueryCondition from default TBasicParams and takes its bill condition. It then
 * gives that condition to MenuFunc.LoadReport together with ReAccountQuery.gaml, the letter "C"
 * and the caller's load parameters.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.CAManage
{
    /// <summary>
    /// 往来单据余额查询（应收）
    /// </summary>
    public class CtypeBillBalanceQueryMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            // No TBasicParams field is set here, unlike the come-and-go menus, which set Custom2
            // to 1 first.
            TBasicParams tpb = new TBasicParams();
            ReportQueryCondition qc = new ReportQueryCondition(tpb);
          
            // StypeBillBalanceQueryMenu mirrors this call using BillApQueryCondition,
            // ApAccountQuery.gaml and "S".
            MenuFunc.LoadReport(qc.BillReQueryCondition(),
                                        string.Format("{0}/CAManage/Report/ReAccountQuery.gaml", DownPath.IndustryTrade), "C",
                                        parameters.LoadParams, false);
        }
        #endregion
    }

}
