/*
 * Returns the first table of P_XIWA_SerialNumRoam as report rows and, when the procedure returns a
 * second table, keeps it in doSumTable. The constructor leaves queryParams entirely to the base
 * class.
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
    public class SerialNumRoamDataSource : BaseReportPagerSource
    {
        public SerialNumRoamDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {

        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_SerialNumRoam(dbHelper, queryParams);
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }
    }
}
