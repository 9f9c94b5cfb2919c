/*
 * Builds a report from the stored query OperationReportProc.P_Xiwa_InvoiceVchQry. SetQueryParams
 * rewrites Filter and Custom2 in queryParams and puts Filter and a column index into Context for
 * the page. Depending on the pager mode, one of two data sources runs the same query with the
 * parameter object it is given. The client-pager source keeps a second result table for its footer
 * totals. The server-pager source only names the six footer columns.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.ReportManage.Report
{
    public class BillCircsQueryService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            // The base call runs first, so the values read and overwritten below are those it
            // leaves in queryParams.
            base.SetQueryParams();
            // Any Filter other than -1 is forced to 1, so the switch below only ever sees -1 or 1
            // and yields index 0 or 1.
            if (!(queryParams.GetValue<int>("Filter") == -1))
            {
                queryParams["Filter"] = 1;
            }
            // Context gets the normalized value, so a request with Filter 0 or 2 is reported to
            // the page as 1.
            Context["Filter"] = queryParams.GetValue<int>("Filter");
            // For example, Filter -1 falls to the default and sets index 0, and Filter 1 sets
            // index 1.
            switch (queryParams.GetValue<int>("Filter"))
            {
                case 0:
                    Context["index"] = 2;
                    break;
                case 1:
                    Context["index"] = 1;
                    break;
                case 2:
                    Context["index"] = 3;
                    break;
                default:
                    Context["index"] = 0;
                    break;
            }
            // QMode maps to Custom2 as S→0, Q→2 and anything else, including missing, →1.
            if (queryParams.GetValue<string>("QMode") == "S")
            {
                queryParams["Custom2"] = 0;
            }
            else if (queryParams.GetValue<string>("QMode") == "Q")
            {
                queryParams["Custom2"] = 2;
            }
            else
            {
                queryParams["Custom2"] = 1;
            }
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Both sources take the connection string and the parameter object passed to this
            // method.
            BillCircsQueryDataSource dataSource = new BillCircsQueryDataSource(AppUtils.ConnectionString, queryParams);
            return dataSource;
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            BillCircsQueryDataSourceOther dataSource = new BillCircsQueryDataSourceOther(AppUtils.ConnectionString, queryParams);
            return dataSource;
        }
    }


    [Serializable]
    public class BillCircsQueryDataSource : BaseReportPagerSource
    {
        public BillCircsQueryDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // The field is assigned again after the base constructor, so this instance holds the
            // parameter object it was given.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The second table, if returned, feeds the footer sums; otherwise the footer reads
            // from whatever doSumTable already holds.
            DataTable[] tables = OperationReportProc.P_Xiwa_InvoiceVchQry(dbHelper, this.queryParams);

            if (tables.Length > 1)
            {
                doSumTable = tables[1];
            }
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Each footer item reads its value by key from the GetSumData result, so these six
            // keys must match the names in that result.
            IHashObject result = GetSumData();
            items.Add("total1", result["total1"]);
            items.Add("total2", result["total2"]);
            items.Add("total3", result["total3"]);
            items.Add("userdefined14", result["userdefined14"]);
            items.Add("userdefined15", result["userdefined15"]);
            items.Add("userdefined16", result["userdefined16"]);
        }
    }

    [Serializable]
    public class BillCircsQueryDataSourceOther : BaseReportPagerSourceOther
    {
        public BillCircsQueryDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // The server pager totals the columns itself, so the sum table is ignored here.
            DataTable[] tables = OperationReportProc.P_Xiwa_InvoiceVchQry(dbHelper, this.queryParams);

            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only the column names are registered here and no values are supplied, unlike the
            // client-pager source, which reads values from GetSumData.
            items.Add("total1");
            items.Add("total2");
            items.Add("total3");
            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");

        }
    }
}
