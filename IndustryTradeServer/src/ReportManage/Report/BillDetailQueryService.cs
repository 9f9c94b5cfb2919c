/*
 * Builds the bill detail list report and returns a grid data source, either with client paging or
 * with server paging. Both sources run the same OperationReportProc.P_XIWA_InvoiceVchQryDetail
 * call on the query parameters. The client-paged source keeps the procedure's optional second
 * table as its totals and reads its four summary fields from it. The server-paged source uses only
 * the first table and registers the same four field names without values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using Galbenia.XiWa.Script; 
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.ReportManage.Report
{
    /// <summary>
    /// 单据列别检索
    /// </summary>
    public class BillDetailQueryService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            IHashObject hv = queryParams;
            // The flag is true for every "nu" value except "按存货", including a missing value, so it
            // is false only when that exact text is sent.
            Context["isStock"] = !(hv.GetValue<string>("nu") == "按存货");
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Client-paged variant; its totals come from the procedure's second result table.
            return new BillDetailQueryDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            // Server-paged variant over the same procedure, without values for its summary fields.
            return new BillDetailQueryDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// 载入查询数据查询
    /// </summary>
    [Serializable]
    public class BillDetailQueryDataSource : BaseReportPagerSource
    {
        public BillDetailQueryDataSource(string value,HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_InvoiceVchQryDetail(dbHelper, this.queryParams);
            // The procedure can return one table or two; when the second is present it becomes the
            // totals table that GetSumData reads.
            if (tables.Length > 1)
                this.doSumTable = tables[1];
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {

            // Values come from the totals row kept in DoQuery, so these four keys must exist as
            // columns of the procedure's second table.
            IHashObject hv = this.GetSumData();
            items.Add("total", hv["total"]);
            items.Add("userdefined14", hv["userdefined14"]);
            items.Add("userdefined15", hv["userdefined15"]);
            items.Add("userdefined16", hv["userdefined16"]);

        }
    }

    /// <summary>
    /// 载入查询数据查询
    /// </summary>
    [Serializable]
    public class BillDetailQueryDataSourceOther : BaseReportPagerSourceOther
    {
        public BillDetailQueryDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_InvoiceVchQryDetail(dbHelper, this.queryParams);
            // Only the detail rows are used here; any totals table the procedure returns is
            // dropped.
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only the field names are registered; no values are passed, unlike the client-paged
            // source.
            items.Add("total");
            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
        }
    }

}
