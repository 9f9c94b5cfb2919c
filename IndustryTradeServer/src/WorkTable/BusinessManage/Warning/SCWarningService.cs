/*
 * Production warning report: the service hands the query parameters to either a whole-result or a
 * server-paged source, and both run WarningProc.P_XIWA_WarningInfo_SC and return its table
 * unchanged. Both first check right 1869.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using System.Web;
using System.Web.Services;
using System.Data;
using Galbenia.XiWa.Script;
using CommonServer;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// Only builds the sources; all query work sits in their DoQuery and DoExQuery.
    /// </summary>
    public class SCWarningService : BaseWarningParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new SCWarningPagerDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new SCWarningPagerDataSourceOther(AppUtils.ConnectionString,
                queryParams);
        }

    }

    [Serializable]
    public class SCWarningPagerDataSource : BaseReportPagerSource
    {
        public SCWarningPagerDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Without right 1869 the grid gets an empty DataTable with no columns instead of an
            // error.
            if (!CommonFunc.GetLimit(1869))
                return new DataTable();

            // No sum table is taken from this result.
            return WarningProc.P_XIWA_WarningInfo_SC(dbHelper, queryParams);
        }
    }

    [Serializable]
    public class SCWarningPagerDataSourceOther : BaseReportPagerSourceOther
    {
        public SCWarningPagerDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Same right check as the other source, so neither path reaches the procedure without
            // it.
            if (!CommonFunc.GetLimit(1869))
                return new DataTable();

            return WarningProc.P_XIWA_WarningInfo_SC(dbHelper, queryParams);
        }
    }
}
