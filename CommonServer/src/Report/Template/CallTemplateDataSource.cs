/*
 * Paged report source for a bill template list. DoQuery runs P_Jxc_GetBillTemplateList with the
 * stored query parameters, returns its first table as the rows and keeps a second table, when
 * present, as doSumTable.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Report.Template
{
    [Serializable]
    public class CallTemplateDataSource : BaseReportPagerSource
    {
        public CallTemplateDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dts = BillProcFactory.P_Jxc_GetBillTemplateList(dbHelper, queryParams);
            if (dts.Length > 1)
                doSumTable = dts[1];

            // At least one table must come back, since dts[0] is read unconditionally.
            return dts[0];
        }
    }
}
