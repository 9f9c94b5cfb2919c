/*
 * Backs a detail report whose two data sources both call P_XIWA_GoodsStockFactDiffDetail with the
 * query parameters. The service's GetGridData and GetGridDataByServerPager decide which source is
 * built. The first source keeps an optional second result table as doSumTable and gives its footer
 * item a value from the sum row. The server-pager source only names the footer column.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    public class GoodsStockFactDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodsStockFactDetailDataSource(AppUtils.ConnectionString, queryParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GoodsStockFactDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class GoodsStockFactDetailDataSource : BaseReportPagerSource
    {
        public GoodsStockFactDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Keeps the parameters on this instance in addition to passing them to the base
            // constructor.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] ret = OperationReportProc.P_XIWA_GoodsStockFactDiffDetail(dbHelper, (HashObject)queryParams);
            // The procedure may return a single table. A second table, when present, is kept as
            // doSumTable for the summary row. With one table, doSumTable is not assigned here.
            if (ret.Length > 1)
                doSumTable = ret[1];
            return ret[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The sum row is read first, but its qty value is added only when
            // CommonFunc.IsShowQtyFooter is true.
            IHashObject vL_SUM = GetSumData();
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", vL_SUM["qty"]);
            }
        }
    }

    [Serializable]
    public class GoodsStockFactDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public GoodsStockFactDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] ret = OperationReportProc.P_XIWA_GoodsStockFactDiffDetail(dbHelper, (HashObject)queryParams);
            // Only the first result table is used, and any second table is ignored in this
            // variant.
            return ret[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                // Only the column key is registered, without a value, unlike the client-paged
                // source.
                items.Add("qty");
            }
        }
    }
}
