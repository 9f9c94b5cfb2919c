/*
 * Two data sources for the initial bills search, both of which run P_jxc_IniBillsSearch. The first
 * keeps a second result table as its sum table. The paged one returns only the first table and
 * registers a single "total" summary column.
 */
using System;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using Galbenia.Web.Script;

namespace IndustryTradeServer.ReportManage.Report
{
    [Serializable]
    public class IniBillDataSource : BaseReportPagerSource
    {
        public IniBillDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Function 2136 granted gives 0 and denied gives 1. The value is written into the
            // shared queryParams before every query.
            queryParams["OpenOtherBill"] =  CommonFunc.GetLimit(2136) ? 0: 1;
            DataTable[] dts = OperationReportProc.P_jxc_IniBillsSearch(dbHelper, queryParams as HashObject);
            // Without a second table, doSumTable is left unchanged.
            if (dts.Length > 1)
                doSumTable = dts[1];
            return dts[0];
        }
    } // end of class IniBillDataSource


    [Serializable]
    public class IniBillDataSourceOther : BaseReportPagerSourceOther
    {
        public IniBillDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {

        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Same flag as the first source, but any second result table is ignored here.
            queryParams["OpenOtherBill"] = CommonFunc.GetLimit(2136) ? 0 : 1;
            DataTable[] dts = OperationReportProc.P_jxc_IniBillsSearch(dbHelper, queryParams as HashObject);
            return dts[0];
        }


        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only the column name is registered, and no value is passed.
            items.Add("total");
        }

    } // end of class IniBillDataSourceOther
}
