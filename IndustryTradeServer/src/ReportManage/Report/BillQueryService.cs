/*
 * Serves the invoice query report. SetQueryParams presets LMode and Custom1 to 0 before the base
 * defaults run, and Initialize hands queryParams to the client through Context. Both data sources
 * call P_Xiwa_InvoiceSearch and return its first table as rows. The client-paged source keeps a
 * second table as sums and fills the footer totals from it, while the server-paged source
 * registers only the footer column keys.
 */
#region

using System;
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;

#endregion

namespace IndustryTradeServer.ReportManage.Report
{
    public class BillQueryService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            
            Context["queryParams"] = queryParams;
      
		}

        protected override void SetQueryParams()
        {
            // These are written before base.SetQueryParams, so if the base sets the same keys, its
            // values win.
            queryParams["LMode"] = 0;
            queryParams["Custom1"] = 0;
            base.SetQueryParams();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
		{
			return new BillQueryDataSource(AppUtils.ConnectionString, queryParams);
		}
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BillQueryDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class BillQueryDataSource : BaseReportPagerSource
    {
        public BillQueryDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A second table, when the search returns one, becomes doSumTable, which GetSumData
            // below reads for the footer.
            DataTable[] sumdatas = OperationReportProc.P_Xiwa_InvoiceSearch(dbHelper, (HashObject)queryParams);
            if (sumdatas.Length > 1)
                doSumTable = sumdatas[1];
            return sumdatas[0];

        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Adds the invoice total and user-defined fields 14 to 16 with their summed values.
            IHashObject sumdata = base.GetSumData();
            items.Add("invoicetotal", sumdata["invoicetotal"]);
            items.Add("userdefined14", sumdata["userdefined14"]);
            items.Add("userdefined15", sumdata["userdefined15"]);
            items.Add("userdefined16", sumdata["userdefined16"]);
        }
    }

    [Serializable]
    public class BillQueryDataSourceOther : BaseReportPagerSourceOther
    {
        public BillQueryDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] sumdatas = OperationReportProc.P_Xiwa_InvoiceSearch(dbHelper, (HashObject)queryParams);
            return sumdatas[0];

        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Registers the same four footer keys as the client-paged source, but without passing
            // any values here.
            items.Add("invoicetotal");
            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
        }
    }

}
