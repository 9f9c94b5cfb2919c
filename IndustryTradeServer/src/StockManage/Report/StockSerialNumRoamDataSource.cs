/*
 * Client-paged source for the stock serial number roam report. It runs
 * OperationReportProc.P_XIWA_StockSerialNumRoam with the query parameters and returns the first
 * table as rows. A second table, when present, is kept as the summary table. The class adds no
 * footer items of its own.
 */
using System;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    [Serializable]
    public class StockSerialNumRoamDataSource : BaseReportPagerSource
    {
        public StockSerialNumRoamDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dtTemp = OperationReportProc.P_XIWA_StockSerialNumRoam(dbHelper, base.queryParams);
            if (dtTemp.Length > 1)
                base.doSumTable = dtTemp[1];
            return dtTemp[0];
        }
    }
}
