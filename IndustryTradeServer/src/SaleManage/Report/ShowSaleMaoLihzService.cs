/*
 * Serves a summary report whose rows come from the P_BS_Xiwa_SaleMaoLihz procedure wrapper.
 * Initialize places a caption and the query parameters in Context. The two GetGrid methods return
 * a client-paged or a server-paged source, each built from the connection string and PageParams.
 * The client-paged source also keeps a second returned table for footer values. The server-paged
 * source keeps only the first table and lists the four footer columns by name.
 */
using System;
using System.Data;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;

namespace IndustryTradeServer.SaleManage.Report
{
    public class ShowSaleMaoLihzService : CommonServer.Report.GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["FormCaption"] = "销售毛利汇总表";
            Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The queryParams argument goes unused; the source reads PageParams, which must be a
            // HashObject for the cast to succeed.
            return new ShowSaleMaoLihzDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ShowSaleMaoLihzDataSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }
    }

    [Serializable()]
    public class ShowSaleMaoLihzDataSource : BaseReportPagerSource
    {
        public ShowSaleMaoLihzDataSource(string value, HashObject queryParams) : base(value, queryParams) { this.queryParams = queryParams; }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Rows come from table[0]; when more than one table comes back, table[1] is stored as
            // doSumTable for the footer totals.
            DataTable[] table = ServerCommonLibrary.Proc.OperationReportProc.P_BS_Xiwa_SaleMaoLihz(dbHelper, (HashObject)this.queryParams);
            if (table.Length > 1)
                doSumTable = table[1];
            return table[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject summaryData = GetSumData();
            // The footer takes the discount, debit, cost and profit totals from the summary data,
            // in that order.
            items.Add("discounttotal", summaryData["discounttotal"]);
            items.Add("debittotal", summaryData["debittotal"]);
            items.Add("costtotal", summaryData["costtotal"]);
            items.Add("profittotal", summaryData["profittotal"]);
        }
    }

    [Serializable()]
    public class ShowSaleMaoLihzDataSourceOther : BaseReportPagerSourceOther
    {
        public ShowSaleMaoLihzDataSourceOther(string value, HashObject queryParams) : base(value, queryParams) { this.queryParams = queryParams; }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Any second table from the procedure is discarded here.
            DataTable[] table = ServerCommonLibrary.Proc.OperationReportProc.P_BS_Xiwa_SaleMaoLihz(dbHelper, (HashObject)this.queryParams);
            return table[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The same four columns as the client-paged footer, but debittotal is listed last
            // instead of second.
            items.Add("discounttotal");
            items.Add("costtotal");
            items.Add("profittotal");
            items.Add("debittotal");
        }
    }
}
