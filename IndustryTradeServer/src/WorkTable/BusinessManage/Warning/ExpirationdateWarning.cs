/*
 * Expiration-date warning list with two pager sources, one returned from GetGridData and one from
 * GetGridDataByServerPager. Both hand the query parameters to their base and run the same
 * WarningProc.P_BS_WarningInfo_Expirationdate query. Both return an empty table whenever
 * CommonFunc.GetLimit(2129) is false.
 */
namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    using CommonServer.Report;
    using System;
    using System.Data;
    using Galbenia.Web.Script;
    using Galbenia.XiWa.Script;
    using System.Web;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;

    public class ExpirationdateWarningService : BaseWarningParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new ExpirationdateWarningPagerDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ExpirationdateWarningPagerDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class ExpirationdateWarningPagerDataSource : BaseReportPagerSource
    {
        public ExpirationdateWarningPagerDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            base.SetQueryParams(queryParams);
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The permission check runs at query time, so without it the source yields an empty
            // DataTable with no columns rather than an error.
            if (!CommonFunc.GetLimit(2129))
                return new DataTable();
            return WarningProc.P_BS_WarningInfo_Expirationdate(dbHelper, (HashObject)queryParams);
        }
    }

    [Serializable]
    public class ExpirationdateWarningPagerDataSourceOther : BaseReportPagerSourceOther
    {
        public ExpirationdateWarningPagerDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            base.SetQueryParams(queryParams);
        }

        /// <summary>
        /// Same guard and query as DoQuery above, for the server-paged base class.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            if (!CommonFunc.GetLimit(2129))
                return new DataTable();
            return WarningProc.P_BS_WarningInfo_Expirationdate(dbHelper, (HashObject)queryParams);
        }
    }
}
