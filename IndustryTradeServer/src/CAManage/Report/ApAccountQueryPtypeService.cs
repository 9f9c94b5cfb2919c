/*
 * Serves the payables-by-stock settlement query. The service sets the caption and exposes
 * queryParams to the page. Both grid overrides build their source from PageParams. Each source
 * runs p_jxc_BillApAccountQueryPtye. The plain source keeps a second result set as its summary
 * table and fills the total, alltotal and nototal footer values from it; the server-paged source
 * returns only the first table and registers those three names.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;
using System.Data;

namespace IndustryTradeServer.CAManage.Report
{
    /// <summary>
    /// 应付按存货结算查询的服务类
    /// </summary>
    public class ApAccountQueryPtypeService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["FormCaption"] = "应付按存货结算查询";
            Context["queryParams"] = queryParams;
        }
        

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Builds from PageParams, not from the queryParams argument, so the argument has no
            // effect on the grid.
            return new ApAccountQueryPtypeDataSource(AppUtils.ConnectionString, PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ApAccountQueryPtypeDataSourceOther(AppUtils.ConnectionString, PageParams);
        }


    }

    [Serializable]
    public class ApAccountQueryPtypeDataSource : BaseReportPagerSource
    {
        public ApAccountQueryPtypeDataSource(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            bool isGroup = queryParams.GetValue<bool>("IsGroup");
            DataTable[] views = OperationReportProc.p_jxc_BillApAccountQueryPtye(dbHelper, queryParams);
            // With two or more result sets, the second becomes the summary table; with one,
            // doSumTable is left as it was.
            if (views.Length > 1)
                doSumTable = views[1];
            return views[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            Galbenia.Web.Script.IHashObject sumdata = GetSumData();
            // Copies the three values, by the same key names, from the summary data into the
            // footer items.
            items.Add("total", sumdata["total"]);
            items.Add("alltotal", sumdata["alltotal"]);
            items.Add("nototal", sumdata["nototal"]);
        }
    }

    [Serializable]
    public class ApAccountQueryPtypeDataSourceOther : BaseReportPagerSourceOther
    {
        public ApAccountQueryPtypeDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            bool isGroup = queryParams.GetValue<bool>("IsGroup");
            DataTable[] views = OperationReportProc.p_jxc_BillApAccountQueryPtye(dbHelper, queryParams);
            // Returns only the first result set; any further sets from the procedure are dropped.
            return views[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Registers the names with no values, unlike the plain source, which reads them from
            // GetSumData.
            items.Add("total");
            items.Add("alltotal");
            items.Add("nototal");
        }
    }
}
