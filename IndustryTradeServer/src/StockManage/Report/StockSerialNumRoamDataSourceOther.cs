/*
 * Server-paged source for the stock serial number roam report. DoExQuery runs the same
 * P_XIWA_StockSerialNumRoam procedure as the client-paged source but returns only its first result
 * table, discarding any summary set.
 */
using System;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    [Serializable]
    public class StockSerialNumRoamDataSourceOther : BaseReportPagerSourceOther
    {
        public StockSerialNumRoamDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dtTemp = OperationReportProc.P_XIWA_StockSerialNumRoam(dbHelper, base.queryParams);
            return dtTemp[0];
        }
    }
}
