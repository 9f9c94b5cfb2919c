/*
 * Purchase price analysis page with a chart and a grid, both fed by P_Xiwa_GetBuyPriceGraph. The
 * chart data is fetched once in Initialize with paging set to zero. The grid gets a pager source
 * built from a clone of the page parameters plus three show flags. The pager source keeps the
 * procedure's second result as its sum table for the footer totals.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.BuyManage.Report
{
    public class PurchasePriceAnalyseGraphService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The three flags are written only to this Clone, and only the clone goes to the grid
            // source. GetChartData still reads the original PageParams.
            IHashObject pageParams = this.PageParams.Clone();

            pageParams["IsZQShow"] = true;
            pageParams["IsZHShow"] = true;
            pageParams["IsSHShow"] = true;

            Context["chartSource"] = GetChartData();
            Context["dataSource"] = new PurchasePriceAnalyseGraphTestDataSource(AppUtils.ConnectionString, (HashObject)pageParams);
        }

        [NeedSyncProxy, WebMethod]
        public string GetFullName(string typeid,string tableName, string bTypeMode)
        {
            return CommonFunc.GetBasicFullName(typeid, tableName, bTypeMode);
        }

        /// <summary>
        /// Page keys PTypeId, BeginDate and EndDate are copied under sz-prefixed names. IsPaging,
        /// PageIndex, PageSize and PageTotal are all set to 0. This overload returns a single
        /// DataTable.
        /// </summary>
        private DataTable GetChartData()
        {
            IHashObject queryParams = new HashObject();
            queryParams["szPTypeId"] = PageParams.GetValue<string>("PTypeId");
            queryParams["szBeginDate"] = PageParams.GetValue<string>("BeginDate");
            queryParams["szEndDate"] = PageParams.GetValue<string>("EndDate");
            queryParams["IsPaging"] = 0;
            queryParams["PageIndex"] = 0;
            queryParams["PageSize"] = 0;
            queryParams["PageTotal"] = 0;
            return OperationReportProc.P_Xiwa_GetBuyPriceGraph(queryParams);
        }
    }

    [Serializable]
    public class PurchasePriceAnalyseGraphTestDataSource : BaseReportPagerSource
    {
        public PurchasePriceAnalyseGraphTestDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dataTables = OperationReportProc.P_Xiwa_GetBuyPriceGraph(dbHelper, (HashObject)this.queryParams);
            // A second result table, when present, becomes doSumTable. The summary values below
            // are read from it through GetSumData.
            if (dataTables.Length > 1)
                this.doSumTable = dataTables[1];
            return dataTables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The qty total is added only when IsShowQtyFooter is true. total, discounttotal and
            // tax_total are always added.
            IHashObject sumData = GetSumData();
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumData["qty"]);
            }
            items.Add("total", sumData["total"]);
            items.Add("discounttotal", sumData["discounttotal"]);
            items.Add("tax_total", sumData["tax_total"]);
        }
    }
}
