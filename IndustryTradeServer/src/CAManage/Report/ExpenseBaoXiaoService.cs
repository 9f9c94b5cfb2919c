/*
 * Expense reimbursement detail report. The page service hands out one of two pager sources,
 * through GetGridData or GetGridDataByServerPager, and both run P_Xiwa_ExpenseQueryDetail with the
 * same query parameters. The two differ only in how results are kept. The first keeps a second
 * result table as its sum table. The server-paged one returns just the first table.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.CAManage.Report
{
    public class ExpenseBaoXiaoDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }

        /// <summary>
        /// A new source is built for each request from the current connection string and the given
        /// parameters.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new ExpenseBaoXiaoDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ExpenseBaoXiaoDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class ExpenseBaoXiaoDetailDataSource : BaseReportPagerSource
    {
        public ExpenseBaoXiaoDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dataTables = OperationReportProc.P_Xiwa_ExpenseQueryDetail(dbHelper, (HashObject)this.queryParams);
            // When the procedure returns more than one table, the second is kept as doSumTable for
            // footer sums.
            if (dataTables.Length > 1)
                this.doSumTable = dataTables[1];
            return dataTables[0];
        }
    }

    [Serializable]
    public class ExpenseBaoXiaoDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public ExpenseBaoXiaoDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first table is returned, and any further result tables are ignored.
            DataTable[] dataTables = OperationReportProc.P_Xiwa_ExpenseQueryDetail(dbHelper, (HashObject)this.queryParams);

            return dataTables[0];
        }
    }
}
