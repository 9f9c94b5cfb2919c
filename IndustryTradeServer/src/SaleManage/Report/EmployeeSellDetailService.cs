/*
 * Builds a paged detail report from the QueryEmployeeYJSaleDetail procedure wrapper, in the same
 * two-source shape as the other report services. The service sets a caption, the query parameters
 * and an IsGM flag of false in Context. Each GetGrid method builds its source from the connection
 * string and PageParams. The client-paged source keeps a second returned table as summary data and
 * fills up to seven footer columns with values from it. The server-paged source returns only the
 * first table and lists the same footer columns by name. Both sources show the qty column only
 * when a shared setting allows it.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Report
{
    public class EmployeeSellDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["FormCaption"] = "职员销售明细账";
            Context["queryParams"] = queryParams;
            // IsGM is fixed to false for this report, whatever the query parameters hold.
            Context["IsGM"] = false;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The queryParams argument is ignored; PageParams is cast to HashObject, and the cast
            // throws if it holds anything else.
            return new EmployeeSellDetailSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new EmployeeSellDetailSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }
    }

    [Serializable()]
    public class EmployeeSellDetailSource : BaseReportPagerSource
    {
        public EmployeeSellDetailSource(string value, HashObject queryParams) : base(value, queryParams) { this.queryParams = queryParams; }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The grid uses table[0]; if the procedure returns a second table it becomes
            // doSumTable, and if not, doSumTable is left unchanged.
            DataTable[] table = ServerCommonLibrary.Proc.OperationReportProc.QueryEmployeeYJSaleDetail(dbHelper, (HashObject)this.queryParams);
            if (table.Length > 1)
                doSumTable = table[1];
            return table[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject summaryData = GetSumData();
            // qty joins the footer only when CommonFunc.IsShowQtyFooter returns true; the six
            // amount and freedom columns after it are always added, each with its value from the
            // summary data.
            if (CommonFunc.IsShowQtyFooter())
                items.Add("qty", summaryData["qty"]);
            items.Add("total", summaryData["total"]);
            items.Add("tax_total", summaryData["tax_total"]);
            items.Add("taxtotal", summaryData["taxtotal"]);
            items.Add("freedom14", summaryData["freedom14"]);
            items.Add("freedom15", summaryData["freedom15"]);
            items.Add("freedom16", summaryData["freedom16"]);
        }
    }

    [Serializable()]
    public class EmployeeSellDetailSourceOther : BaseReportPagerSourceOther
    {
        public EmployeeSellDetailSourceOther(string value, HashObject queryParams) : base(value, queryParams) { this.queryParams = queryParams; }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the first table is kept, so the footer below gets column names but no summary
            // values.
            DataTable[] table = ServerCommonLibrary.Proc.OperationReportProc.QueryEmployeeYJSaleDetail(dbHelper, (HashObject)this.queryParams);
            return table[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The same IsShowQtyFooter check as the client-paged source decides the qty footer, so
            // both pagers show the same set of columns.
            if (CommonFunc.IsShowQtyFooter())
                items.Add("qty");
            items.Add("total");
            items.Add("tax_total");
            items.Add("taxtotal");
            items.Add("freedom14");
            items.Add("freedom15");
            items.Add("freedom16");
        }
    }
}
