/*
 * Produces the brand sales detail report. The service fills the page context, then hands the page
 * parameters to one of two data sources, one per paging mode. Both sources run the same
 * P_Xiwa_MemoBrandSaleDetail call and return its first result table as the grid rows. The
 * client-paged source also keeps the second table as its totals and fills each footer cell from
 * it, while the server-paged source only names the footer columns. In both, the quantity footer
 * appears only when CommonFunc.IsShowQtyFooter returns true, and the money and freedom columns are
 * always listed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Services;

using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;

using CommonServer.Report;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    public class BrandsDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["FormCaption"] = "品牌销售明细账";
            // Assigned after base.Initialize, so the context gets whatever queryParams holds once
            // the base has run.
            this.Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Builds the source from this.PageParams cast to HashObject, and the queryParams
            // argument is not passed on, so both paging modes see the same page parameters.
            return new BrandsDetailDataSource(AppUtils.ConnectionString, (HashObject)this.PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BrandsDetailDataSourceOther(AppUtils.ConnectionString, (HashObject)this.PageParams);
        }
    }
    [Serializable]
    public class BrandsDetailDataSource : BaseReportPagerSource
    {
        public BrandsDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            bool IsGroup = queryParams.GetValue<bool>("IsGroup");
            DataTable[] table = OperationReportProc.P_Xiwa_MemoBrandSaleDetail(dbHelper, (HashObject)this.queryParams);
            // A second result table, when present, is taken as the totals table; with a single
            // table doSumTable is left as it was, and the first table is returned as the grid rows
            // either way.
            if (table.Length > 1)
                doSumTable = table[1];
            return table[0];
        }

        #region 加入合计
        /// <summary>
        /// 加入合计
        /// </summary>
        /// <param name="items"></param>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            bool isShowQtyFooter = CommonFunc.IsShowQtyFooter();
            HashObject sumData = GetSumData();

            // Quantity totals are shown only when the footer setting allows; the columns below are
            // added regardless.
            if (isShowQtyFooter)
                items.Add("qty", sumData["qty"]);

            // Each value is read by column name from the totals data, so the second result table
            // must carry columns named exactly as these keys.
            items.Add("total", sumData["total"]);
            items.Add("taxtotal", sumData["taxtotal"]);
            items.Add("tax_total", sumData["tax_total"]);
            items.Add("freedom14", sumData["freedom14"]);
            items.Add("freedom15", sumData["freedom15"]);
            items.Add("freedom16", sumData["freedom16"]);
        }

        #endregion
    }

    [Serializable]
    public class BrandsDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public BrandsDetailDataSourceOther(string value, HashObject queryParams) : 
            base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            bool IsGroup = queryParams.GetValue<bool>("IsGroup");
            DataTable[] table = OperationReportProc.P_Xiwa_MemoBrandSaleDetail(dbHelper, (HashObject)this.queryParams);
            return table[0];
        }

        #region 加入合计
        /// <summary>
        /// 加入合计
        /// </summary>
        /// <param name="items"></param>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            bool isShowQtyFooter = CommonFunc.IsShowQtyFooter();

            // Registers footer columns by name only, with no values supplied here; the list
            // mirrors the client-paged source, so both modes show the same footer.
            if (isShowQtyFooter)
                items.Add("qty");

            items.Add("total");
            items.Add("taxtotal");
            items.Add("tax_total");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");

        }

        #endregion
    }

}
