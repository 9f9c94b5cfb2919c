/*
 * Serves the payables settle-by-bill query. Initialize sets the caption and hands queryParams to
 * the client through Context. Both factories build their data source from PageParams, cast to
 * HashObject, and not from their own argument. Each data source calls p_jxc_BillApAccountQuery.
 * The client-paged source also keeps a second result table as sums, while the server-paged source
 * returns only the rows.
 */
#region

using System;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

#endregion

namespace IndustryTradeServer.CAManage.Report
{
    public class ApAccountQueryService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["FormCaption"] = "应付按单结算查询";
            Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // PageParams is used here, so the grid follows the page's opening parameters and
            // ignores the queryParams argument. The cast throws InvalidCastException if PageParams
            // is not a HashObject.
            return new ApAccountQueryDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ApAccountQueryDataSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }
    }

    [Serializable]
    public class ApAccountQueryDataSource : BaseReportPagerSource
    {
        public ApAccountQueryDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            bool isGroup = queryParams.GetValue<bool>("IsGroup");            
            // Index 0 holds the rows. Index 1, when present, becomes the sum table.
            DataTable[] resultTables = OperationReportProc.p_jxc_BillApAccountQuery(dbHelper, (HashObject)queryParams);
            if (resultTables.Length > 1)
                doSumTable = resultTables[1];
            return resultTables[0];
        }
    }

    [Serializable]
    public class ApAccountQueryDataSourceOther : BaseReportPagerSourceOther
    {
        public ApAccountQueryDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            bool isGroup = queryParams.GetValue<bool>("IsGroup");            
            // Only the first table is returned here, and any second table from the same procedure
            // is left unused.
            DataTable[] resultTables = OperationReportProc.p_jxc_BillApAccountQuery(dbHelper, (HashObject)queryParams);
            return resultTables[0];
        }
    }
}
