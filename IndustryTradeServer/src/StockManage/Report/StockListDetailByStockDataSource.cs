/*
 * Two report sources run the same P_Xiwa_StockList query with the stored query parameters. The
 * first keeps the second result table as doSumTable for the total row. The other returns only the
 * first table, for paging in the database.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 库存数量明细表的数据源：按 cMode 由 P_Xiwa_StockList 取库存商品明细，第二个结果表为合计。
    /// </summary>
    [Serializable]
    public class StockListDetailByStockDataSource : BaseReportPagerSource
    {
        public StockListDetailByStockDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_Xiwa_StockList(dbHelper, this.queryParams);
            // When the procedure returns a single table, doSumTable keeps whatever it held before.
            if (dts.Length > 1)
                doSumTable = dts[1];
            return dts[0];
        }
    }

    /// <summary>
    /// 库存数量明细表的数据库分页数据源，不带合计行。
    /// </summary>
    [Serializable]
    public class StockListDetailByStockDataSourceOther : BaseReportPagerSourceOther
    {
        public StockListDetailByStockDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_Xiwa_StockList(dbHelper, this.queryParams);
            return dts[0];
        }
    }
}
