/*
 * Serves the employee loan summary report. The service returns a data source that runs
 * P_Xiwa_EmployeeLoanPost with the request's query parameters. EmployeeBorrowMoneyGatherDataSource
 * takes the first returned table as rows and a second one, if present, as totals in doSumTable.
 * EmployeeBorrowMoneyGatherDataSourceOther, used for server paging, takes only the rows.
 */
using System;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.CAManage.Report
{
    /// <summary>
    /// 员工欠款汇总表
    /// </summary>
    public class EmployeeBorrowMoneyGatherService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        #region GetGridData & GetGridDataTotal
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new EmployeeBorrowMoneyGatherDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new EmployeeBorrowMoneyGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        #endregion
    }

    /// <summary>
    /// 员工欠款汇总表数据逻辑
    /// </summary>
    [Serializable]
    public class EmployeeBorrowMoneyGatherDataSource : BaseReportPagerSource
    {
        public EmployeeBorrowMoneyGatherDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A single-table result leaves doSumTable untouched, so only the row table is used.
            DataTable[] sumTableAndDataTable = OperationReportProc.P_Xiwa_EmployeeLoanPost(dbHelper, this.queryParams);
            //如果有汇总数据
            if (sumTableAndDataTable.Length > 1)
                doSumTable = sumTableAndDataTable[1];
            return sumTableAndDataTable[0];
        }
    }

    /// <summary>
    /// 员工欠款汇总表数据逻辑
    /// </summary>
    [Serializable]
    public class EmployeeBorrowMoneyGatherDataSourceOther : BaseReportPagerSourceOther
    {
        public EmployeeBorrowMoneyGatherDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] sumTableAndDataTable = OperationReportProc.P_Xiwa_EmployeeLoanPost(dbHelper, this.queryParams);
            // Only the row table at index 0 is returned, and any totals table is discarded.
            return sumTableAndDataTable[0];
        }
    }
}
