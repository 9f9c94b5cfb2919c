/*
 * Two report services, each feeding a paged grid from a stored-procedure result. Each service
 * builds a client-paged source from GetGridData and a server-paged source from
 * GetGridDataByServerPager, passing the application connection string and the caller's query
 * parameters. A client-paged source returns the procedure's first table as grid rows and keeps a
 * second table, when there is one, as the sum table that supplies its footer values. The
 * server-paged invoice source only names its footer columns. Quantity footer columns are added
 * only when the quantity-footer setting was on when the source was built.
 */
using System;
using System.ComponentModel;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.ReportManage.Report
{
    [Description("开票商品统计表"), AjaxNamespace("InvoicePtypeService")]
    public class InvoicePtypeService : DetailReportParentService
    {
        public override void Initialize()
        {

            // The function number is set before base.Initialize, so the base setup runs with it
            // already in place.
            this.functionno = 2225;
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new InvoicePtypeDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new InvoicePtypeDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

    }

    [Serializable]
    public class InvoicePtypeDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// Read once in the constructor, so a later change to the setting does not affect a source
        /// that already exists.
        /// </summary>
        private Boolean ShowQtyFooter;
        public InvoicePtypeDataSource(string value, HashObject queryParams)

            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_InviocePtype(dbHelper, this.queryParams);
            // The procedure must return at least one table, or tables[0] throws. A second table,
            // when there is one, becomes the sum table. With only one table, doSumTable keeps
            // whatever value it already had.
            if (tables.Length > 1)
                doSumTable = tables[1];
            DataTable data = tables[0];
            return data;
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Footer values are looked up by column name, so each key below must match a column of
            // the sum data.
            IHashObject data = base.GetSumData();
            if (ShowQtyFooter)
            {
                items.Add("qty", data["qty"]);
                items.Add("invoiceqty", data["invoiceqty"]);
            }
            items.Add("discounttotal", data["discounttotal"]);
            items.Add("tax_total", data["tax_total"]);
            items.Add("invoicetotal", data["invoicetotal"]);
            items.Add("userdefined14", data["userdefined14"]);
            items.Add("userdefined15", data["userdefined15"]);
            items.Add("userdefined16", data["userdefined16"]);
        }
    }

    [Serializable]
    public class InvoicePtypeDataSourceOther : BaseReportPagerSourceOther
    {
        private Boolean ShowQtyFooter;
        public InvoicePtypeDataSourceOther(string value, HashObject queryParams)

            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first table is used here, because this source's footer names its columns
            // without supplying values.
            DataTable[] tables = OperationReportProc.P_XIWA_InviocePtype(dbHelper, this.queryParams);
            DataTable data = tables[0];
            return data;
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (ShowQtyFooter)
            {
                // Only the column names are registered here and no values are passed, unlike the
                // client-paged source.
                items.Add("qty");
                items.Add("invoiceqty");
            }
            items.Add("discounttotal");
            items.Add("tax_total");
            items.Add("invoicetotal");
            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
        }
    }

    [Description("进销存明细表"), AjaxNamespace("BuyAndSaleDetailService")]
    public class BuyAndSaleDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            // As in the invoice service, the function number must be set before base.Initialize.
            functionno = 1994;
            base.Initialize();
            // These Context entries are written after base.Initialize, so they replace any value
            // the base gave the same keys.
            Context["show"] = false;

            if ("CUSTA".Equals("CUSTB"))
            {
                Context["show"] = true;
            }
            Context["show3"] = true;
        }



        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }



        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BuyAndSaleDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BuyAndSaleDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class BuyAndSaleDetailDataSource : BaseReportPagerSource
    {
        private Boolean ShowQtyFooter;
        public BuyAndSaleDetailDataSource(string value, HashObject queryParams)

            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Same pattern as the invoice source, using a different procedure: rows come from the
            // first table and the optional second table becomes the sum table.
            DataTable[] tables = OperationReportProc.P_Xiwa_AllDetail(dbHelper, this.queryParams);
            if (tables.Length > 1)
                doSumTable = tables[1];
            DataTable data = tables[0];
            return data;
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject data = base.GetSumData();
            // Only qty and qtyother depend on the footer setting; the discount and tax totals are
            // always added.
            if (ShowQtyFooter)
            {
                items.Add("qty", data["qty"]);
                items.Add("qtyother", data["qtyother"]);
            }
            items.Add("discounttotal", data["discounttotal"]);
            items.Add("tax_total", data["tax_total"]);
        }
    }
}
