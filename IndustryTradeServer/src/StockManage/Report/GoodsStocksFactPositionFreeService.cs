/*
 * Serves the free storage-position query as a detail report. Initialize sets function number 1991
 * before the base initialization, then stores the caption and the query parameters in the context.
 * The two grid methods pass the parameters to a client-paged or a server-paged source. Both
 * sources call P_XIWA_GoodsStocksFactPositionFree and return its first result table, and only the
 * client-paged one keeps a second table as doSumTable. Neither source adds footer items here.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.StockManage.Report
{
    public class GoodsStocksFactPositionFreeService : DetailReportParentService
    {
        public override void Initialize()
        {
            // Set before base.Initialize, so the value is already in PageParams while the base
            // initialization runs.
            PageParams["FunNo"] = 1991;
            base.Initialize();
            this.Context["FormCaption"] = "空闲货位查询";
            // Assigned after base.Initialize, so the context receives the parameters as they stand
            // once the base initialization is done.
            this.Context["queryParams"] = queryParams;
            
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodsStocksFactPositionFreeServiceDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GoodsStocksFactPositionFreeServiceDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
    [Serializable]
    public class GoodsStocksFactPositionFreeServiceDataSource : BaseReportPagerSource
    {
        public GoodsStocksFactPositionFreeServiceDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;

        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_GoodsStocksFactPositionFree(dbHelper, this.queryParams);
            // A second result table, when present, is kept as doSumTable; with one table, only the
            // grid rows are returned.
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }
    }
    [Serializable]
    public class GoodsStocksFactPositionFreeServiceDataSourceOther : BaseReportPagerSourceOther
    {
        public GoodsStocksFactPositionFreeServiceDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_GoodsStocksFactPositionFree(dbHelper, this.queryParams);
            return tables[0];
        }
    }
}
