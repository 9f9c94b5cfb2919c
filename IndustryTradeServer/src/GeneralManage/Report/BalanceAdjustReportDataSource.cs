/*
 * Data source for the balance adjustment report. DoQuery hands the query parameters to
 * P_CN_GetBankBalance and returns the first table. When a second table is returned, it keeps that
 * table as the sum table.
 */
using System;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using Galbenia.Web.Script;

namespace IndustryTradeServer.GeneralManage.Report
{
    [Serializable]
    public class BalanceAdjustReportDataSource : BaseReportPagerSource
    {
        public BalanceAdjustReportDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dts = ReceiveAndPayOutProc.P_CN_GetBankBalance(dbHelper, (HashObject)queryParams);
            // Without a second table, doSumTable is left unchanged.
            if (dts.Length > 1)
                doSumTable = dts[1];
            return dts[0];
        }
    }
}
