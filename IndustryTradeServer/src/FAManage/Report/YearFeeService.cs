/*
 * Report service whose only web method passes atypeId and the query parameters to
 * FinanceReportProc.P_CW_YearFee and returns the resulting table.
 */
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using System.Data;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report
{
    public class YearFeeService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetGridData(string atypeId, IHashObject queryParams)
        {
            return FinanceReportProc.P_CW_YearFee(atypeId, queryParams);
        }
    }
}
