/*
 * Provides the outsourced-processing purchase warning list through a client-paged and a
 * server-paged data source. Both sources call the same warning procedure. Both first check the
 * LimitWeiWaiWarning permission and return an empty table, with no columns and no rows, when it is
 * not granted. No sum table is set, so the client-paged source has no footer data.
 */
using System;
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using System.Data;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 委外加工品采购预警模块
    /// </summary>
    public class WeiWaiWarningService : BaseWarningParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new WeiWaiWarningPagerDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new WeiWaiWarningPagerDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class WeiWaiWarningPagerDataSource : BaseReportPagerSource
    {
        public WeiWaiWarningPagerDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {

        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {       
            // Without the permission the procedure is never called.
            if (!CommonFunc.GetLimit((int)EnumLimit.LimitWeiWaiWarning))
                    return new DataTable();

            return WarningProc.P_XIWA_WarningInfo_WeiWai(dbHelper, queryParams);
        }
    }

    [Serializable]
    public class WeiWaiWarningPagerDataSourceOther : BaseReportPagerSourceOther
    {
        public WeiWaiWarningPagerDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {

        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // This is the same permission check as in the client-paged source, so both paging
            // forms behave alike.
            if (!CommonFunc.GetLimit((int)EnumLimit.LimitWeiWaiWarning))
                return new DataTable();

            return WarningProc.P_XIWA_WarningInfo_WeiWai(dbHelper, queryParams);
        }
    }
}
