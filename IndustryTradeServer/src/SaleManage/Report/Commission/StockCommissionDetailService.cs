/*
 * Serves the consignment settlement detail report. Initialization masks six price and tax-total
 * columns with *** when CheckViewCost denies the given number, and the query is fixed to cMode T.
 * Two data source classes run the same procedure. The client-paged one also keeps a second result
 * table as its sum table. The server-paged one uses only the first table.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.SaleManage.Report.Commission
{
    /// <summary>
    /// 代销结算明细
    /// </summary>
    public class StockCommissionDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // One permission check drives all six Context entries: an empty string leaves the
            // column visible, while *** hides it.
            bool checkViewCost = CommonFunc.CheckViewCost(1693);

            Context["price1"] = checkViewCost ? "" : "***";
            Context["tax_total1"] = checkViewCost ? "" : "***";

            Context["price2"] = checkViewCost ? "" : "***";
            Context["tax_total2"] = checkViewCost ? "" : "***";

            Context["allprice"] = checkViewCost ? "" : "***";
            Context["alltax_total"] = checkViewCost ? "" : "***";
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Applied after base.SetQueryParams, so this value is the one the procedure receives.
            queryParams["cMode"] = "T";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockCommissionDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(Galbenia.Web.Script.HashObject queryParams)
        {
            return new StockCommissionDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class StockCommissionDetailDataSource : BaseReportPagerSource
    {
        public StockCommissionDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] returnData = OperationReportProc.P_XIWA_DaiXiaoPtypeDetail(dbHelper, queryParams);
            // The procedure may return one or more tables. The second, when present, is kept as
            // the footer sum table, and any tables after it are ignored.
            if (returnData.Length > 1)
                this.doSumTable = returnData[1];
            return returnData[0];
        }
    }

    [Serializable]
    public class StockCommissionDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public StockCommissionDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] returnData = OperationReportProc.P_XIWA_DaiXiaoPtypeDetail(dbHelper, queryParams);
            // Only the first table is used; the server-paged source keeps no sum table.
            return returnData[0];
        }
    }
}
