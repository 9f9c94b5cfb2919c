/*
 * Sales-order warning list. The page service returns either a client-paged or a server-paged
 * source, and both run P_XIWA_WarningInfo_SaleOrder with the query parameters. Each source first
 * checks GetLimit(1152) and returns an empty DataTable when it fails, so users without that right
 * get no rows. Neither constructor assigns queryParams in its own body.
 */
using System;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using System.Data;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    public class SaleOrderWarningService : BaseWarningParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new SaleOrderWarningPagerDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new SaleOrderWarningPagerDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class SaleOrderWarningPagerDataSource : BaseReportPagerSource
    {
        public SaleOrderWarningPagerDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // When the check fails, the returned DataTable has no columns as well as no rows.
            if (!CommonFunc.GetLimit(1152))
                return new DataTable();
            return WarningProc.P_XIWA_WarningInfo_SaleOrder(dbHelper, (HashObject)this.queryParams);
        }
    }

    [Serializable]
    public class SaleOrderWarningPagerDataSourceOther : BaseReportPagerSourceOther
    {
        public SaleOrderWarningPagerDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // The server-paged source repeats the same GetLimit(1152) check, so both paging modes
            // apply the right.
            if (!CommonFunc.GetLimit(1152))
                return new DataTable();
            return WarningProc.P_XIWA_WarningInfo_SaleOrder(dbHelper, (HashObject)this.queryParams);
        }
    }
}
