/*
 * Serves the other inbound/outbound stock detail report. Initialize sets the caption, masks cost
 * under "ViewCost" when function 1833 is not permitted, and flags IsGM. Both data sources run
 * P_Xiwa_InOutStockBillDetail. The database-paged source fills footer values from the procedure's
 * second table, while the server-pager source only names the same footer columns.
 */
using System;
using System.Web;
using System.Data;
using CommonServer;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 其他出入库汇总和明细表;
    /// </summary>
    public class OtherStockDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            string strModel = queryParams.GetValue<string>("cMode");
            this.Context["OtherStockDetail"] = "其他出库报表（明细表）";
            // A single value for the page: empty when cost may be viewed, "***" otherwise.
            this.Context["ViewCost"] = CommonFunc.CheckViewCost(1833) ? "" : "***";
            this.Context["IsGM"] = CommonFunc.IsGM();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new OtherStockDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new OtherStockDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class OtherStockDetailDataSource : BaseReportPagerSource
    {
        private bool isShowQtyFooter = false;

        public OtherStockDetailDataSource(string value, HashObject hashObject)
            : base(value, hashObject)
        {
            // The quantity footer setting is read once at construction and kept in the field, so
            // later calls to AddSummaryItems use that value.
            isShowQtyFooter = CommonFunc.IsShowQtyFooter();
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] ds = OperationReportProc.P_Xiwa_InOutStockBillDetail(dbHelper, (HashObject)queryParams);
            // Any second result table becomes doSumTable, and the first table holds the rows.
            if (ds.Length > 1) doSumTable = ds[1];
            return ds[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject obj = GetSumData();
            // The quantity total is added only when the footer setting is on; total, fee total,
            // grand total and the three freedom columns are always added.
            if (isShowQtyFooter)
                items.Add("qty", obj["qty"]);
            items.Add("total", obj["total"]);
            items.Add("feetotal", obj["feetotal"]);
            items.Add("alltotal", obj["alltotal"]);
            items.Add("freedom14", obj["freedom14"]);
            items.Add("freedom15", obj["freedom15"]);
            items.Add("freedom16", obj["freedom16"]);
        }
    }

    [Serializable]
    public class OtherStockDetailDataSourceOther : BaseReportPagerSourceOther
    {
        private bool isShowQtyFooter = false;
        public OtherStockDetailDataSourceOther(string value, HashObject hashObject) : base(value, hashObject)
        {
            // Same one-time read of the footer setting as in the database-paged source.
            isShowQtyFooter = CommonFunc.IsShowQtyFooter();
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] ds = OperationReportProc.P_Xiwa_InOutStockBillDetail(dbHelper, (HashObject)queryParams);
            return ds[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Names the same footer columns as the database-paged source, without values.
            if (isShowQtyFooter)
                items.Add("qty");
            items.Add("total");
            items.Add("feetotal");
            items.Add("alltotal");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
        }
    }

}
