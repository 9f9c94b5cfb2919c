/*
 * Serves the purchase price analysis report under function number 1957, without grouping.
 * SetQueryParams turns IsGroup off and fills the goods filter. Either data source then runs
 * P_Xiwa_GetPurchaseAnalyse with those parameters. The client-paged source takes a second returned
 * table as its footer totals: it adds amount and tax totals every time, and quantity totals only
 * when the setting allows. The server-paged source returns the first table and registers the same
 * footer columns without values.
 */
using System;
using System.Data;
using System.Web;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;


using Global = ServerCommonLibrary.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Proc;


using ReferenceDataReport = IndustryTradeServer.SaleManage.Report;

using CommonServer.Report;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// Purchase price analysis report, not grouped.
    /// </summary>
    public class BuyPriceAnalyseReportService : GatherReportParentService
    {

        public override void Initialize()
        {
            // Set before base.Initialize so the base setup sees this report's function number.
            functionno = 1957;
            base.Initialize();


        }

        /// <summary>
        /// A new source is built on each call from the parameters passed in.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BuyPriceAnalyseReportDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BuyPriceAnalyseReportDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        protected override void SetQueryParams()
        {
            // Base values are set first so the keys below override them.
            base.SetQueryParams();
            queryParams["IsGroup"] = false;
            // An empty goods filter becomes the root id "00000", which turns on QueryAll.
            if (string.IsNullOrEmpty(queryParams.GetValue<string>("PTypeId"))) queryParams["PTypeId"] = "00000";
            // For example, an empty PTypeId becomes "00000" and QueryAll is true, while a PTypeId
            // of "00012" is kept and QueryAll is false.
            queryParams["QueryAll"] = queryParams.GetValue<string>("PTypeId").Equals("00000");
        }
    }
    [Serializable]
    public class BuyPriceAnalyseReportDataSource : BaseReportPagerSource
    {
        public BuyPriceAnalyseReportDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Kept on the instance so DoQuery passes the same parameters to the procedure.
            this.queryParams = queryParams;
        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // dtables[0] is read without a length check, so the procedure must return at least one
            // table.
            DataTable[] dtables = OperationReportProc.P_Xiwa_GetPurchaseAnalyse(dbHelper, this.queryParams);

            // A second table, when returned, gives the footer totals.
            if (dtables.Length > 1) doSumTable = dtables[1];

            return dtables[0];
        }
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();

            // Quantity totals are added only when the system setting shows them.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", sumData["qty"]);
                items.Add("toqty", sumData["toqty"]);
            }
            // The four amount and tax totals are added whatever the quantity setting is.
            items.Add("total", sumData["total"]);
            items.Add("tototal", sumData["tototal"]);
            items.Add("taxtotal", sumData["taxtotal"]);
            items.Add("totaxtotal", sumData["totaxtotal"]);
        }
    }

    [Serializable]
    public class BuyPriceAnalyseReportDataSourceOther : BaseReportPagerSourceOther
    {
        public BuyPriceAnalyseReportDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first table is used, and a totals table, if returned, is ignored on this
            // path.
            DataTable[] dtables = OperationReportProc.P_Xiwa_GetPurchaseAnalyse(dbHelper, this.queryParams);
            return dtables[0];
        }
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Server-paged view: registers the footer columns with no values, the same set as the
            // client-paged source.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty"
                   );
                items.Add("toqty"
                  );
            }
            // These four amount columns are registered whatever the quantity setting is, matching
            // the client-paged source.
            items.Add("total"
                   );
            items.Add("tototal"
                   );
            items.Add("taxtotal"
                   );
            items.Add("totaxtotal"
                  );
        }
    }
}
