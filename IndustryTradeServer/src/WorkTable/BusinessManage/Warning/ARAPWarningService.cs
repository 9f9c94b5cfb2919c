/*
 * Builds the receivables due warning report on top of BaseWarningParentService, which sets the
 * date range. Initialize puts cMode 1 into PageParams before base initialisation. The two grid
 * methods return a platform-pager or an external-pager source; both run P_XIWA_WarningInfo_AR and
 * show its first table. The platform source keeps a second table as doSumTable, and the external
 * source names its footer columns after the base ones.
 */
using System;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 应收账款到期预警
    /// </summary>
    public class ARAPWarningService : BaseWarningParentService
    {
        public override void Initialize()
        {
            // Set before base.Initialize, so the mode is already in PageParams when base
            // initialisation and CalcDate run.
            this.PageParams["cMode"] = 1;

            base.Initialize();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new ARAPWarningPagerDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ARAPWarningPagerDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// 应收账款到期预警查询表格数据
    /// </summary>
    [Serializable]
    public class ARAPWarningPagerDataSource : BaseReportPagerSource
    {
        public ARAPWarningPagerDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dt = WarningProc.P_XIWA_WarningInfo_AR(dbHelper, this.queryParams);
            // A second table from the procedure becomes the totals; with one table the totals are
            // left as they were.
            if (dt.Length > 1)
                doSumTable = dt[1];
            return dt[0];
        }
    }

    /// <summary>
    /// 应收账款到期预警查询表格数据
    /// </summary>
    [Serializable ]
    public class ARAPWarningPagerDataSourceOther : BaseReportPagerSourceOther 
    {
        public ARAPWarningPagerDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        { 
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Only the rows are taken, and any totals table is ignored.
            DataTable[] dt = WarningProc.P_XIWA_WarningInfo_AR(dbHelper, this.queryParams);
            return dt[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Base footer items are added first, then this report's amount and user-defined
            // columns by name.
            base.AddSummaryItems(items);

            items.Add("total");
            items.Add("artotal");
            items.Add("gatheringtotal");
            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
        }
    }
}
