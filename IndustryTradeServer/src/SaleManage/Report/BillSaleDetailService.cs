/*
 * Drives a sales detail report that is fixed to document type 143. Initialize sets the total entry
 * to "***" when CheckViewCost(2050) fails. Both data sources run P_BS_BillSaleDetail with the
 * report's queryParams. The client-pager source keeps a second result table as doSumTable and
 * fills footer values from GetSumData. The server-pager source only names the columns to sum.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    public class BillSaleDetailService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            //2050查看成本
            Context["total"] = CommonFunc.CheckViewCost(2050) ? "" : "***";
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // VchType is set after base.SetQueryParams, so 143 replaces any VchType the base
            // placed there.
            queryParams["VchType"] = 143;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            BillSaleDetailDataSource dataSource = new BillSaleDetailDataSource(AppUtils.ConnectionString, queryParams);
            return dataSource;
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            BillSaleDetailDataSourceOther dataSource = new BillSaleDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
            return dataSource;
        }
    }

    [Serializable]
    public class BillSaleDetailDataSource : BaseReportPagerSource
    {
        public BillSaleDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_BS_BillSaleDetail(dbHelper, (HashObject)this.queryParams);

            // When the procedure returns a second table, it is kept as doSumTable; otherwise only
            // the detail rows are returned.
            if (tables.Length > 1)
            {
                doSumTable = tables[1];
            }
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject result = GetSumData();
            // qty joins the footer only when IsShowQtyFooter is true. The other six columns are
            // always added, with their values read from the sum data by key.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", result["qty"]);
            }
            items.Add("total", result["total"]);
            items.Add("discounttotal", result["discounttotal"]);
            items.Add("tax_total", result["tax_total"]);
            items.Add("freedom14", result["freedom14"]);
            items.Add("freedom15", result["freedom15"]);
            items.Add("freedom16", result["freedom16"]);
        }
    }

    [Serializable]
    public class BillSaleDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public BillSaleDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_BS_BillSaleDetail(dbHelper, (HashObject)this.queryParams);
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Names the same footer columns as the client-pager source, but without values.
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
            }
            items.Add("total");
            items.Add("discounttotal");
            items.Add("tax_total");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
        }
    }
}
