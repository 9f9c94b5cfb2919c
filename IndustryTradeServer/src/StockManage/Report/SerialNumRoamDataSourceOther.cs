/*
 * Server-paged variant of SerialNumRoamDataSource. It runs the same procedure with the same query
 * parameters but returns only the first table and keeps no summary table.
 */
using System;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using System.Data;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    [Serializable]
    public class SerialNumRoamDataSourceOther : BaseReportPagerSourceOther
    {
        public SerialNumRoamDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {

        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_SerialNumRoam(dbHelper, queryParams);
            return tables[0];
        }
    }
}
