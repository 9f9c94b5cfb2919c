/*
 * Backs the receivables settle-by-bill query. Initialize sets the caption and places the query
 * parameters in the page context. Both grid data sources run
 * OperationReportProc.p_jxc_BillReAccountQuery with the page parameters, and only the paged source
 * keeps the second result table for summaries.
 */
using System;
using System.Data;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.CAManage.Report
{
    /// <summary>
    /// 按单结算查询
    /// </summary>
    [Serializable]
    public class ReAccountQueryService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["FormCaption"] = "应收按单结算查询";
            // The whole queryParams object is placed in Context.
            Context["queryParams"] = queryParams;           
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Built from PageParams; the queryParams argument is not passed on.
            return new ReAccountQueryDataSource(AppUtils.ConnectionString, PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ReAccountQueryDataSourceOther(AppUtils.ConnectionString, PageParams);
        }        
    }

    [Serializable]
    public class ReAccountQueryDataSource : BaseReportPagerSource
    {
        public ReAccountQueryDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            bool isGroup = this.queryParams.GetValue<bool>("IsGroup");

            DataTable[] dtResult = OperationReportProc.p_jxc_BillReAccountQuery(dbHelper, this.queryParams);
            // With only one result table, doSumTable is not assigned here.
            if (dtResult.Length > 1)
                doSumTable = dtResult[1];
       
            return dtResult[0];
        }
    }

    [Serializable] 
    public class ReAccountQueryDataSourceOther : BaseReportPagerSourceOther
    {
        public ReAccountQueryDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            bool isGroup = this.queryParams.GetValue<bool>("IsGroup");
            DataTable[] dtResult = OperationReportProc.p_jxc_BillReAccountQuery(dbHelper, this.queryParams);
            
            // Only the first result table is returned; any further table is ignored.
            return dtResult[0];
        }        
    }
}
