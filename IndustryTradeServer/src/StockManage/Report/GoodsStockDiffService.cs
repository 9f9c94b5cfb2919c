/*
 * Serves the stock book-difference summary report. Initialize sets the function number before the
 * base initialization, then puts the caption, the current period's start date and the accounting
 * begin and end dates into the context. The two grid methods pass the parameters to a client-paged
 * or a server-paged source. Both sources call P_BS_Xiwa_GetGoodsStocksDiff and return its first
 * table. Both footers list qty, factqty and diffqty, and only when CommonFunc.IsShowQtyFooter
 * returns true.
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
    public class GoodsStocksDiffService : GatherReportParentService
    {
        public override void Initialize()
        {
            // Written before base.Initialize runs, so FunNo is already in PageParams while the
            // base initialization executes.
            PageParams["FunNo"] = 1992;
            base.Initialize();
            this.Context["FormCaption"] = "仓库账面差异汇总表";
            this.Context["sBeginDate"] = CommonFunc.CurrJxcPeriodToStartDate();
            // Both start empty and are filled by MonthCommon.AccountDateEnds through ref
            // parameters.
            string beginDate = "";
            string endDate = "";
            MonthCommon.AccountDateEnds(ref beginDate, ref endDate);
            this.Context["AccountBeginDate"] = beginDate;
            this.Context["AccountEndDate"] = endDate;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodsStocksDiffDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GoodsStocksDiffDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class GoodsStocksDiffDataSource : BaseReportPagerSource
    {
        public GoodsStocksDiffDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_BS_Xiwa_GetGoodsStocksDiff(dbHelper, this.queryParams);
            // A second table, when returned, becomes doSumTable for the quantity totals.
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }

        #region 加入合计

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            HashObject sumData = GetSumData();
            // When the setting is off no footer items are added at all, since the three quantity
            // columns are this report's only totals.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumData["qty"]);
                items.Add("factqty", sumData["factqty"]);
                items.Add("diffqty", sumData["diffqty"]);
            }
        }
        #endregion
    }
    [Serializable]
    public class GoodsStocksDiffDataSourceOther : BaseReportPagerSourceOther
    {
        public GoodsStocksDiffDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_BS_Xiwa_GetGoodsStocksDiff(dbHelper, this.queryParams);
            return tables[0];
        }

        #region 加入合计
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                // The same three columns as the client-paged source, given by name only.
                items.Add("qty");
                items.Add("factqty");
                items.Add("diffqty");
            }
        }
        #endregion
    }
}
