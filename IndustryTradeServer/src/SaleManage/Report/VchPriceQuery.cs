/*
 * Builds the sales price analysis report: the service sets the page caption and gives the grid one
 * of two data sources, and both run the same OperationReportProc.QueryVchPrice call. The
 * client-paged source keeps a second result table as its summary, while the server-paged source
 * returns only the first table.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.SaleManage.Report
{
    public class VchPriceQueryService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["VchPriceQueryCaption"] = "销售价格分析";
        }
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Both sources are built from the page's stored PageParams, so the queryParams
            // argument passed to these methods is not what the query sees.
            return new VchPriceQuerySource(ServerCommonLibrary.Common.AppUtils.ConnectionString, (HashObject)base.PageParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new VchPriceQuerySourceOther(ServerCommonLibrary.Common.AppUtils.ConnectionString, (HashObject)base.PageParams);
        }
    }

    [Serializable]
    public class VchPriceQuerySource : BaseReportPagerSource
    {
        public VchPriceQuerySource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.QueryVchPrice(dbHelper, (HashObject)queryParams);
            // When the procedure yields only one table, doSumTable keeps whatever value it already
            // had.
            if (dts.Length > 1)
                this.doSumTable = dts[1];
            return dts[0];
        }
    }

    [Serializable]
    public class VchPriceQuerySourceOther : BaseReportPagerSourceOther
    {
        public VchPriceQuerySourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.QueryVchPrice(dbHelper, (HashObject)queryParams);
            return dts[0];
        }
    }
}
