/*
 * Serves the estimated-price stock-in summary report under function number 1717. Initialize fills
 * in a default date range before the base page setup, and SetQueryParams fixes the product and S
 * ids to the root code "00000" and adds the detail-permission string for that function. Both grid
 * data sources run OperationReportProc.P_Xiwa_Goodsestimate. The client-paged source keeps a
 * second result table for footer sums, while the server-paged source registers footer column names
 * only.
 */
using System;
using Galbenia.Web;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.BuyManage.Report
{
    public class StockEstimatePriceGatherService : GatherReportParentService
    {
        public override void Initialize()
        {
            // functionno is set first; SetQueryParams later passes it to GetDetailLimitString.
            functionno = 1717;
            // When the page opens with NoQuery true, the range defaults to the current year's
            // start and end, and QueryParamStr shows it as "begin--end". These values are written
            // into PageParams before base.Initialize runs.
            if (PageParams.ContainsKey("NoQuery") && PageParams.GetValue<bool>("NoQuery"))
            {
                PageParams["BeginDate"] = CommonFunc.GetYearStartDate();
                PageParams["EndDate"] = CommonFunc.GetYearEndDate();
                PageParams["QueryParamStr"] = string.Format("{0}--{1}", PageParams["BeginDate"], PageParams["EndDate"]);
            }
            base.Initialize();
            Context["Title"] = "存货估价入库汇总表";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new EstimatePriceGatherDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new EstimatePriceGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Assigned after base.SetQueryParams, so these values replace whatever the base put
            // under the same keys.
            queryParams["PTypeId"] = "00000";
            queryParams["STypeId"] = "00000";
            queryParams["powerdetail"] = CommonFunc.GetDetailLimitString(functionno);
        }

    }

    [Serializable]
    public class EstimatePriceGatherDataSource : BaseReportPagerSource
    {
        public EstimatePriceGatherDataSource(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            System.Data.DataTable[] newTable = OperationReportProc.P_Xiwa_Goodsestimate(dbHelper, (HashObject)queryParams);
            // If the procedure returns more than one table, the second is kept in doSumTable; the
            // first is always the grid data.
            if (newTable.Length > 1)
                doSumTable = newTable[1];
            return newTable[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Footer items carry values taken from GetSumData. Quantity totals depend on the
            // quantity-footer setting, and the amount totals are always added.
            IHashObject sumValue = GetSumData();
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("initqty", sumValue["initqty"]);
                items.Add("inqty", sumValue["inqty"]);
                items.Add("redqty", sumValue["redqty"]);
                items.Add("backqty", sumValue["backqty"]);
                items.Add("qty", sumValue["qty"]);
            }
            items.Add("initdiscounttotal", sumValue["initdiscounttotal"]);
            items.Add("indiscounttotal", sumValue["indiscounttotal"]);
            items.Add("reddiscounttotal", sumValue["reddiscounttotal"]);
            items.Add("backdiscounttotal", sumValue["backdiscounttotal"]);
            items.Add("total", sumValue["total"]);
        }
    }

    /// <summary>
    /// 进货估价入库单汇总表
    /// </summary>
    [Serializable]
    public class EstimatePriceGatherDataSourceOther : BaseReportPagerSourceOther
    {
        public EstimatePriceGatherDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            // The server-paged variant keeps only the first table and stores no sum table; its
            // footer items below are added by name with no values.
            System.Data.DataTable[] newTable = OperationReportProc.P_Xiwa_Goodsestimate(dbHelper, (HashObject)queryParams);
            return newTable[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("initqty");
                items.Add("inqty");
                items.Add("redqty");
                items.Add("backqty");
                items.Add("qty");
            }
            items.Add("initdiscounttotal");
            items.Add("indiscounttotal");
            items.Add("reddiscounttotal");
            items.Add("backdiscounttotal");
            items.Add("total");
        }
    }
}
