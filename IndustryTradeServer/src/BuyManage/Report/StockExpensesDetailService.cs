/*
 * Builds the detail report of other purchase expenses by inbound ratio from procedure
 * P_Xiwa_JHFeeDetail. The service returns a platform-pager or an external-pager source. Both run
 * the same procedure and return its first table as grid rows, and only the platform source keeps a
 * second table as doSumTable. Neither source overrides AddSummaryItems.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 其他采购费用入库比例明细表
    /// </summary>
    public class StockExpensesDetailService : DetailReportParentService
    {
        /// <summary>
        /// No functionno is set here before base.Initialize.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockExpensesDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockExpensesDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// 其他采购费用入库比例明细表平台分页表格数据源
    /// </summary>
    [Serializable]
    public class StockExpensesDetailDataSource : BaseReportPagerSource
    {
        public StockExpensesDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // If the procedure returns two or more tables, dt[1] becomes the totals table; with
            // one table only the rows are returned.
            DataTable[] dt = OperationReportProc.P_Xiwa_JHFeeDetail(dbHelper, this.queryParams);
            if (dt.Length > 1)
                doSumTable = dt[1];
            return dt[0];
        }

    }

    /// <summary>
    /// 其他采购费用入库比例明细表外挂分页表格数据源
    /// </summary>
    [Serializable]
    public class StockExpensesDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public StockExpensesDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Any totals table the procedure returns is ignored here.
            DataTable[] dt = OperationReportProc.P_Xiwa_JHFeeDetail(dbHelper, this.queryParams);
            return dt[0];
        }
    }
}
