/*
 * Warehouse detail report. The service sets the function number and caption, then returns one of
 * two data sources, depending on whether paging runs on the client or on the server. Both data
 * sources run P_Xiwa_GetGoodsStocksFactList with the query parameters as given. The client-paged
 * source also keeps the second result table for the footer; the server-paged source uses only the
 * first table.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using System;
using System.Data;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    public class GoodsStocksDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            PageParams["FunNo"] = 1991;
            base.Initialize();
            this.Context["FormCaption"] = "仓库明细表";
            this.Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodsStocksDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GoodsStocksDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class GoodsStocksDetailDataSource : BaseReportPagerSource
    {
        public GoodsStocksDetailDataSource(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            this.queryParams = queryParams;  
        }
        protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_Xiwa_GetGoodsStocksFactList(dbHelper, (HashObject)queryParams);
            // When the procedure returns a second table, it becomes the source for footer sums;
            // otherwise doSumTable keeps whatever value it had.
            if (dts.Length > 1)
                doSumTable = dts[1];
            return dts[0];
        }
    }

    [Serializable]
    public class GoodsStocksDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public GoodsStocksDetailDataSourceOther(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override System.Data.DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.P_Xiwa_GetGoodsStocksFactList(dbHelper, (HashObject)queryParams);
            // Only the first table is used here; no summary table is kept.
            return dts[0];
        }
    }
}
