/*
 * Two data sources run OperationReportProc.P_BS_Xiwa_EstimateDetail with the query parameters
 * stored by their constructors. EstimatePriceDetailDataSource overrides DoQuery, returns the first
 * result table and keeps a second one as the summary table. EstimatePriceDetailDataSourceOther
 * overrides DoExQuery and returns only the first table.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary;

namespace IndustryTradeServer.BuyManage.Report
{
    [Serializable]
    public class EstimatePriceDetailDataSource : BaseReportPagerSource
    {
        public EstimatePriceDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] result = OperationReportProc.P_BS_Xiwa_EstimateDetail(dbHelper, queryParams as HashObject);
            // When the procedure returns more than one table, the second is kept in the inherited
            // doSumTable field. With a single table, that field is left untouched.
            if (result.Length > 1) doSumTable = result[1];
            return result[0];
        }
    }

    [Serializable]
    public class EstimatePriceDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public EstimatePriceDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] result = OperationReportProc.P_BS_Xiwa_EstimateDetail(dbHelper, queryParams as HashObject);
            // Only the first table is used on this path, and any second table is dropped.
            return result[0];
        }
}
}
