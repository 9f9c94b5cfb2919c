/*
 * Backs the opening receivables detail report. The page's CTypeId is copied into BTypeId, and both
 * grid data sources are built from PageParams and run OperationReportProc.P_XIWA_GetIniArApDetail.
 * The paged source keeps the second result table and reads its total for the summary item. Extra
 * web methods check the cost-view permission and supply the current period's start and end dates,
 * falling back to the logon date.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data.Common;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.CAManage.IniData
{
    public class IniArDetailService : BaseReportService
    {
        public override void Initialize()
        {
            this.Context["Title"] = "期初应收明细表";
            // Set before base.Initialize runs; a missing CTypeId gives an empty string.
            PageParams["BTypeId"] = PageParams.GetValue<string>("CTypeId", "");
            base.Initialize();
        }

        [WebMethod]
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The queryParams argument is not used; the source is built from PageParams instead.
            return new IniArDetailDataSource(AppUtils.ConnectionString, PageParams);
        }

        [WebMethod]
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new IniArDetailDataSourceOther(AppUtils.ConnectionString, PageParams);
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckViewCost()
        {
            return CommonFunc.CheckViewCost(2100);
        }

        [WebMethod]
        [NeedSyncProxy]
        public string CurrJxcPeriodToStartDate()
        {
            // When the period start is null or empty, the current logon date is returned;
            // otherwise CommonFunc is called a second time to return the non-empty value. The
            // end-date method below follows the same pattern.
            return String.IsNullOrEmpty(CommonFunc.CurrJxcPeriodToStartDate()) ? CurrentUser.GetCurrentLogOnDate() : CommonFunc.CurrJxcPeriodToStartDate();
        }

        [WebMethod]
        [NeedSyncProxy]
        public string CurrJxcPeriodToEndDate()
        {
            return String.IsNullOrEmpty(CommonFunc.CurrJxcPeriodToEndDate()) ? CurrentUser.GetCurrentLogOnDate() : CommonFunc.CurrJxcPeriodToEndDate();
        }
    }

    [Serializable]
    public class IniArDetailDataSource : BaseReportPagerSource
    {
        public IniArDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dtResult = OperationReportProc.P_XIWA_GetIniArApDetail(dbHelper, queryParams);
            // When the procedure returns more than one table, the second becomes the summary
            // source.
            if (dtResult.Length > 1)
                doSumTable = dtResult[1];
            return dtResult[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Unlike the server-pager source, the total item here is given an explicit value read
            // from GetSumData.
            HashObject sumRow = this.GetSumData();
            items.Add("total", sumRow["total"]);
        }
    }

    [Serializable]
    public class IniArDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public IniArDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dtResult = OperationReportProc.P_XIWA_GetIniArApDetail(dbHelper, queryParams);

            return dtResult[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Only the column name is given, with no precomputed value.
            items.Add("total");
        }
    }
}
