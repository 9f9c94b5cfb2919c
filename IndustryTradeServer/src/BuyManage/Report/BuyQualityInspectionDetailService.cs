/*
 * Provides a purchase quality-inspection detail report with a main grid and a lower grid. The
 * service picks one of two data-source families according to IsDBToPager and hands out the
 * matching main-grid source through GetGridData or GetGridDataByServerPager. The lower-grid source
 * is built once in Initialize and marked DelayQuery. Each source keeps its query parameters and
 * calls a report procedure in its query override. Only the plain pager sources keep a second
 * result table as the summary.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using System.Data;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BuyManage.Report
{
    public class BuyQualityInspectionDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            functionno = 2193;
            // IsDBToPager picks the source family: the BaseReportPagerSourceOther variant when it
            // is true, the plain one otherwise. The lower-grid source gets a clone of queryParams
            // rather than the service's own object.
            if (IsDBToPager())
                Context["dataSource1"] = new BuyQualityInspectionDetailDataSourceBottom(ServerCommonLibrary.Common.AppUtils.ConnectionString, (HashObject)queryParams.Clone());
            else
                Context["dataSource1"] = new BuyQualityInspectionDetailDataSourceBottomOther(AppUtils.ConnectionString, (HashObject)queryParams.Clone());
            // Both column calls use the same voucher type, 147, so user-defined and free columns
            // come from one source.
            AddUserDefineColumnByVchtype(147, 1, 16);
            AddFreedomColumnByVchtype(147, 0);
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BuyQualityInspectionDetailDataSource(ServerCommonLibrary.Common.AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BuyQualityInspectionDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    [Serializable]
    public class BuyQualityInspectionDetailDataSource : BaseReportPagerSource
    {
        public BuyQualityInspectionDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // The query override reads the parameters from this field.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // The procedure returns an array of tables. The first is the page data, and a second
            // one, when present, becomes the summary table. A one-table result leaves doSumTable
            // as it was.
            DataTable[] dt = OperationReportProc.P_JXC_BuyQualityInspectionDetail(dbHelper, this.queryParams);
            if (dt.Length > 1)
                doSumTable = dt[1];
            return dt[0];
        }
    }

    [Serializable]
    public class BuyQualityInspectionDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public BuyQualityInspectionDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Unlike DoQuery in the plain source, this override reads only the first table, so no
            // summary table is set here.
            DataTable[] dt = OperationReportProc.P_JXC_BuyQualityInspectionDetail(dbHelper, this.queryParams);
            return dt[0];
        }
    }

    [Serializable, DelayQuery]
    public class BuyQualityInspectionDetailDataSourceBottom : BaseReportPagerSource
    {
        public BuyQualityInspectionDetailDataSourceBottom(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // The lower grid uses the Bottom procedure. Its first table is the data and any second
            // table is the summary, as in the main source.
            DataTable[] dt = OperationReportProc.P_JXC_BuyQualityInspectionDetailBottom(dbHelper, this.queryParams);
            if (dt.Length > 1)
                doSumTable = dt[1];
            return dt[0];
        }
    }

    [Serializable, DelayQuery]
    public class BuyQualityInspectionDetailDataSourceBottomOther : BaseReportPagerSourceOther
    {
        public BuyQualityInspectionDetailDataSourceBottomOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Only the first table of the Bottom procedure is used; any summary table is ignored.
            DataTable[] dt = OperationReportProc.P_JXC_BuyQualityInspectionDetailBottom(dbHelper, this.queryParams);
            return dt[0];
        }
    }
}
