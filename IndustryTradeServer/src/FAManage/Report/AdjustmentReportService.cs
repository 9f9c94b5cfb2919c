/*
 * Builds the data source for the currency adjustment report of receivables and payables.
 * Initialize reads the DBToPagerType system setting and stores one of two sources in
 * Context["dataSource"]. Both sources run the stored procedure P_CW_AdjustmentReport with the same
 * parameters, taken from the query parameters plus the current user id. The first source keeps an
 * optional second result set as its sum table and reads four totals from it. The paged source
 * returns only the first result set and registers the same four total names without values.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using CommonServer.Common;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 往来币种调整表
    /// </summary>
    public class AdjustmentReportService : FAManageService
    {
        public override void Initialize()
        {

            base.Initialize();

            // When DBToPagerType is off, the first source is used. When it is on, the paged
            // "Other" source is used, so the same report's totals are produced in two different
            // ways.
            if (!CommonFunc.GetSysCon(GlobalSysCon.DBToPagerType))
                Context["dataSource"] = new AdjustmentReportDataSource(AppUtils.ConnectionString, PageParams);
            else
                Context["dataSource"] = new AdjustmentReportDataSourceOther(AppUtils.ConnectionString, PageParams);
        }
    } // end of class AdjustmentReportService

    /// <summary>
    /// 往来币种调整表数据数据源
    /// </summary>
    [Serializable]
    public class AdjustmentReportDataSource : BaseReportPagerSource
    {
        public AdjustmentReportDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Stores the parameters in the inherited field that DoQuery reads.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A missing key falls back to 0 for the currency and the periods, and to an empty
            // string for the account range bounds. These defaults reach the procedure unchanged.
            dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
            dbHelper.AddParameter("@BeginPeriod", queryParams.GetValue<int>("BeginPeriod", 0));
            dbHelper.AddParameter("@EndPeriod", queryParams.GetValue<int>("EndPeriod", 0));
            dbHelper.AddParameter("@BeginAtypeId", queryParams.GetValue<string>("BeginAtypeId", ""));
            dbHelper.AddParameter("@EndAtypeId", queryParams.GetValue<string>("EndAtypeId", ""));
            // The user id comes from the session and not from the query parameters.
            dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

            // ExecuteProcedureEx returns every result set. The first holds the report rows, and a
            // second, when present, holds the totals.
            DataTable[] dts = dbHelper.ExecuteProcedureEx("P_CW_AdjustmentReport");
            // doSumTable is only assigned when a second table exists. Otherwise it keeps whatever
            // value it already had.
            if (dts.Length > 1)
                doSumTable = dts[1];
            DataTable dt = dts[0];

            return dt;
        }


        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The four keys below have to match the names in the sum data, because each value is
            // copied under the same name.
            IHashObject sumData = GetSumData();
            items.Add("foreigntotal", sumData["foreigntotal"]);
            items.Add("beforetotal", sumData["beforetotal"]);
            items.Add("aftertotal", sumData["aftertotal"]);
            items.Add("adjustmenttotal", sumData["adjustmenttotal"]);
        }
    }

    /// <summary>
    /// 往来币种调整表数据数据源(分页)
    /// </summary>
    [Serializable]
    public class AdjustmentReportDataSourceOther : BaseReportPagerSourceOther
    {
        public AdjustmentReportDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
            dbHelper.AddParameter("@BeginPeriod", queryParams.GetValue<int>("BeginPeriod", 0));
            dbHelper.AddParameter("@EndPeriod", queryParams.GetValue<int>("EndPeriod", 0));
            dbHelper.AddParameter("@BeginAtypeId", queryParams.GetValue<string>("BeginAtypeId", ""));
            dbHelper.AddParameter("@EndAtypeId", queryParams.GetValue<string>("EndAtypeId", ""));
            dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

            // This is the same procedure with the same parameters as the first source, but any
            // second result set is ignored here.
            DataTable[] dts = dbHelper.ExecuteProcedureEx("P_CW_AdjustmentReport");
            DataTable dt = dts[0];

            return dt;
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only the column names are registered here, and no values are passed.
            items.Add("foreigntotal");
            items.Add("beforetotal");
            items.Add("aftertotal");
            items.Add("adjustmenttotal");
        }
    }
}
