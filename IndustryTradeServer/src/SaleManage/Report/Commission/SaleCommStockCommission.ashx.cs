/*
 * Serves a rebate goods summary report. It fixes four query parameters, hides four tax-total
 * amount columns when cost viewing is not permitted, and hands the query to one of two data
 * sources. Both data sources run P_XIWA_DaiXiaoPtypeHZ with the same parameters. The
 * database-paged one also takes a second result table as its totals and fills footer values from
 * it, while the other only names the footer columns. The same four amount keys appear in the page
 * context and in both footers, and quantity totals join the footer only when IsShowQtyFooter
 * returns true.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report.Commission
{
    /// <summary>
    /// 返利商品统计表;
    /// </summary>
    public class StockCommissionGatherService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // One check decides all four amount columns: without the right, each key gets "***" in
            // the page context; with it, each gets an empty string.
            bool viewCost = CommonFunc.CheckViewCost(1692);
            this.Context["qcsendtaxtotal"] = viewCost ? "" : "***";
            this.Context["sendtaxtotal"] = viewCost ? "" : "***";
            this.Context["jstaxtotal"] = viewCost ? "" : "***";
            this.Context["backsendtaxtotal"] = viewCost ? "" : "***";
        }

        protected override void SetQueryParams()
        {
            // Base parameters are set first so that the four fixed values below overwrite whatever
            // the base or the request put under those keys.
            base.SetQueryParams();
            queryParams["cMode"] = "S";
            queryParams["costMode"] = "T";
            queryParams["lMode"] = "G";
            // "00000" is the same value that CustomQtyDetailService names AllId.
            queryParams["PTypeId"] = "00000";
        }

        /// <summary>
        /// 通过数据库分页呈现数据;
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StocktCommissionGatherDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StocktCommissionGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 获得用户权限;
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool GetLimit()
        {
            // Uses function number 1693, which is separate from the 1692 that controls cost
            // visibility in Initialize.
            return CommonFunc.GetLimit(1693);
        }
    }

    [Serializable]
    public class StocktCommissionGatherDataSource : BaseReportPagerSource
    {
        public StocktCommissionGatherDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] ds = OperationReportProc.P_XIWA_DaiXiaoPtypeHZ(dbHelper, (HashObject)queryParams);
            // The procedure may return a second table with totals; when it does, that table
            // becomes doSumTable, and otherwise doSumTable is left unchanged. The first table is
            // the page of rows and must exist.
            if (ds.Length > 1) doSumTable = ds[1];
            return ds[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumObj = this.GetSumData();
            // A null or empty summary adds no footer items at all, so the footer then shows no
            // totals.
            if (sumObj != null && sumObj.Count > 0)
            {
                if (CommonFunc.IsShowQtyFooter())
                {
                    items.Add("qcsendqty", sumObj["qcsendqty"]);
                    items.Add("sendqty", sumObj["sendqty"]);
                    items.Add("backqty", sumObj["backqty"]);
                    items.Add("jsqty", sumObj["jsqty"]);
                }
                items.Add("qcsendtaxtotal", sumObj["qcsendtaxtotal"]);
                items.Add("sendtaxtotal", sumObj["sendtaxtotal"]);
                items.Add("backsendtaxtotal", sumObj["backsendtaxtotal"]);
                items.Add("jstaxtotal", sumObj["jstaxtotal"]);
            }
        }
    }

    [Serializable]
    public class StocktCommissionGatherDataSourceOther : BaseReportPagerSourceOther
    {
        public StocktCommissionGatherDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] ds = OperationReportProc.P_XIWA_DaiXiaoPtypeHZ(dbHelper, (HashObject)queryParams);
            return ds[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only column names are registered here, with no values, and the quantity columns
            // follow the same IsShowQtyFooter switch as the database-paged source.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qcsendqty");
                items.Add("sendqty");
                items.Add("backqty");
                items.Add("jsqty");
            }
            items.Add("qcsendtaxtotal");
            items.Add("sendtaxtotal");
            items.Add("backsendtaxtotal");
            items.Add("jstaxtotal");
        }
    }
}
