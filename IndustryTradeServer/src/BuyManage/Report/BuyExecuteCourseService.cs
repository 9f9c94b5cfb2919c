/*
 * Serves the purchase-order execution detail report. The page service sets its function number and
 * caption, then hands out one of two data sources, and both run the same report procedure against
 * the application connection string. The plain source keeps the first returned table as the grid
 * rows and a second table, when present, as the sum table. The server-paged source keeps only the
 * first table. Both sources are built from the page's own parameters, not from the queryParams
 * argument.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using System.Data.Common;
using CommonServer.Report;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购订单执行明细表
    /// </summary>
    public class BuyExecuteCourseService : DetailReportParentService
    {
        #region 初始化
        public override void Initialize()
        {
            //给报表传递唯一标识 
            string cMode = base.PageParams.GetValue<string>("cMode");
            // Assigned before base.Initialize() is called, so the value is already set when the
            // base initialization runs.
            this.functionno = 1675;
            base.Initialize();
            Context["ExecuteCourseCaption"] = "采购订单执行明细表";
        }
        #endregion

        #region 数据提供

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The queryParams argument is not used here; PageParams is cast to HashObject, and
            // that cast throws if it holds another type.
            return new ExecuteCourseDataSource(AppUtils.ConnectionString, (HashObject)this.PageParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ExecuteCourseDataSourceOther(AppUtils.ConnectionString, (HashObject)this.PageParams);
        }
        #endregion
    }

    #region DataSource
    [System.Serializable]
    public class ExecuteCourseDataSource : BaseReportPagerSource
    {
        public ExecuteCourseDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            System.Data.DataTable[] resultDts = OperationReportProc.QueryExecuteCourseSale(
                dbHelper, (HashObject)this.queryParams);
            // The procedure may return one table or more. Only index 1 is taken as totals, and any
            // further tables are dropped.
            if (resultDts.Length > 1)
                doSumTable = resultDts[1];
            return resultDts[0];
        }

    }

    [System.Serializable]
    public class ExecuteCourseDataSourceOther : BaseReportPagerSourceOther
    {
        public ExecuteCourseDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override System.Data.DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            System.Data.DataTable[] resultDts = OperationReportProc.QueryExecuteCourseSale(
                dbHelper, (HashObject)this.queryParams);
            // No total table is kept here, even if the procedure returns one.
            return resultDts[0];
        }
    }

    #endregion
}
