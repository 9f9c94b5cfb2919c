/*
 * Holds the two data sources for the WaterAccount report, one for each paging mode. Each stores
 * the query parameters, passes them to OperationReportProc.P_Xiwa_WaterAccount and returns the
 * single table it gets as the grid rows. Neither one sets doSumTable.
 */
#region

using System;
using System.Data;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
#endregion

namespace IndustryTradeServer.ReportManage.Report
{
    [Serializable]
    public class WaterAccountDataSource : BaseReportPagerSource
    {
        public WaterAccountDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // This wrapper returns one DataTable rather than an array, so there is no second table
            // to keep as sums.
            DataTable result = OperationReportProc.P_Xiwa_WaterAccount(dbHelper, queryParams);
            return result;
        }
    }

    [Serializable]
    public class WaterAccountDataSourceOther : BaseReportPagerSourceOther
    {
        public WaterAccountDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable result = OperationReportProc.P_Xiwa_WaterAccount(dbHelper, queryParams);
            return result;
        }
    }

}
