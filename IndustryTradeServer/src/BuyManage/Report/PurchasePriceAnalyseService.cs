/*
 * Supplies the purchase price analysis report. The service adds no setup of its own and returns
 * one of two data sources, depending on whether the plain pager or the server pager variant is
 * requested. Both sources call the same price procedure with the stored query parameters. Only the
 * plain pager source keeps a second result table as the summary.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using System.Data;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BuyManage.Report
{
    public class PurchasePriceAnalyseService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(Galbenia.Web.Script.HashObject queryParams)
        {
            return new PurchasePriceAnalyseDataSource(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new PurchasePriceAnalyseDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class PurchasePriceAnalyseDataSource : BaseReportPagerSource
    {
        public PurchasePriceAnalyseDataSource(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value, queryParams)
        {
            // The query override reads the parameters back from this field.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // The first returned table is the grid data. A second table, if the procedure sends
            // one, becomes doSumTable; otherwise the summary is left untouched.
            DataTable[] dt = OperationReportProc.P_Xiwa_GetBuyPrice(dbHelper, (HashObject)this.queryParams);
            if (dt.Length > 1)
                doSumTable = dt[1];
            return dt[0];
        }
    }

    [Serializable]
    public class PurchasePriceAnalyseDataSourceOther : BaseReportPagerSourceOther
    {
        public PurchasePriceAnalyseDataSourceOther(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Same procedure as the plain source, but only the first table is used, so no summary
            // table is set.
            DataTable[] dt = OperationReportProc.P_Xiwa_GetBuyPrice(dbHelper, (HashObject)this.queryParams);
            return dt[0];
        }
    }
}
