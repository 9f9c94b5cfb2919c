/*
 * Data source for the payment-process grid. DoQuery runs either a procedure named in the query
 * parameters or OperationReportProc.p_jxc_BillPayProcess. It returns the first result table and
 * keeps any second one as the summary table.
 */
using System;
using System.Data;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary;
using CommonServer.Report;

namespace IndustryTradeServer.CAManage.Report
{
    [Serializable]
    public class RPProcessDataSource : BaseReportPagerSource
    {
        public RPProcessDataSource(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] dts;
            // A non-empty procName picks a caller-named procedure that receives only @Vchtype and
            // @Vchcode. Otherwise the standard procedure gets the whole parameter hash.
            if (!string.IsNullOrEmpty(queryParams.GetValue<string>("procName")))
            {
                dbHelper.AddParameter("@Vchtype", queryParams.GetValue<int>("vchtype"));
                dbHelper.AddParameter("@Vchcode", queryParams.GetValue<int>("vchcode"));
                dts = dbHelper.ExecuteProcedureEx(queryParams.GetValue<string>("procName"));
            }
            else
                dts = OperationReportProc.p_jxc_BillPayProcess(dbHelper, queryParams as HashObject);
            // A second table from either path becomes doSumTable.
            if (dts.Length > 1) doSumTable = dts[1];
            return dts[0];
        }
    }
}
