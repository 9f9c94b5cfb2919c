/*
 * Builds a paged detail report whose rows come from the QueryEmployeeYJBackDetail procedure
 * wrapper. The service puts a caption and its query parameters into Context, then hands out one of
 * two data sources, both made from the connection string and PageParams. The client-paged source
 * keeps a second returned table as summary data and fills the footer's total with a value from it.
 * The server-paged source keeps only the first table and registers the total column by name alone.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Report
{
    public class EmployeeGatheringDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["EmployeeGatheringDetailCaption"] = "职员业绩收款明细";
            Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The queryParams argument is not used; the source is built from PageParams, so
            // PageParams must hold a HashObject or the cast throws InvalidCastException.
            return new EmployeeGatheringDetailSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new EmployeeGatheringDetailSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }
    }

    [Serializable()]
    public class EmployeeGatheringDetailSource : BaseReportPagerSource
    {
        public EmployeeGatheringDetailSource(string value, HashObject queryParams) : base(value, queryParams) { this.queryParams = queryParams; }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // table[0] is the grid rows; a second table, when the procedure returns one, goes to
            // doSumTable, otherwise doSumTable keeps its earlier value.
            DataTable[] table = ServerCommonLibrary.Proc.OperationReportProc.QueryEmployeeYJBackDetail(dbHelper, (HashObject)this.queryParams);
            if (table.Length > 1)
                doSumTable = table[1];
            return table[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject summaryData = GetSumData();
            items.Add("total", summaryData["total"]);
        }
    }

    [Serializable()]
    public class EmployeeGatheringDetailSourceOther : BaseReportPagerSourceOther
    {
        public EmployeeGatheringDetailSourceOther(string value, HashObject queryParams) : base(value, queryParams) { this.queryParams = queryParams; }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] table = ServerCommonLibrary.Proc.OperationReportProc.QueryEmployeeYJBackDetail(dbHelper, (HashObject)this.queryParams);
            // Any second table is dropped here, so the footer below can only name the total
            // column, not give it a value.
            return table[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            items.Add("total");
        }
    }
}
