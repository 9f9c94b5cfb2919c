/*
 * Two pager sources for the buy order warning list, one for each report base class, both returning
 * WarningProc.P_XIWA_WarningInfo_BuyOrder for the query parameters.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    [System.SerializableAttribute]
    public class BuyOrderWarningPagerDataSource : CommonServer.Report.BaseReportPagerSource{

        public BuyOrderWarningPagerDataSource(string value, HashObject queryParams)
            :base(value,queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Without permission 10034 an empty table is returned instead of the warning rows.
            if (!CommonFunc.GetLimit(10034))
                return new DataTable();

            return WarningProc.P_XIWA_WarningInfo_BuyOrder(dbHelper,queryParams);

        }
       
    }
    [System.SerializableAttribute]
    public class BuyOrderWarningPagerDataSourceOther : CommonServer.Report.BaseReportPagerSourceOther
    {
        public BuyOrderWarningPagerDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Same permission check as the other source, giving an empty table without 10034.
            if (!CommonFunc.GetLimit(10034))
                return new DataTable();
            return WarningProc.P_XIWA_WarningInfo_BuyOrder(dbHelper, queryParams);

        }
    }
}
