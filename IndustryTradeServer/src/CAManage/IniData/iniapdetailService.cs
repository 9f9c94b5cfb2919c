/*
 * Opening payables detail report. Initialize copies STypeId into BTypeId before the base
 * initialization runs. Both grid methods build their data source from PageParams, one for each
 * pager kind, and both sources call P_XIWA_GetIniArApDetail. The period date methods fall back to
 * the logon date when no period date is available.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.CAManage.IniData
{
    public class IniApDetailService : BaseReportService
    {
        public override void Initialize()
        {
            Context["Title"] = "期初应付明细表";
            // A missing STypeId gives an empty BTypeId.
            this.PageParams["BTypeId"] = this.PageParams.GetValue<string>("STypeId", "");
            base.Initialize();
        }

        [WebMethod]
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // The source is built from PageParams, not from the queryParams argument.
            return new IniApDetailDataSource(AppUtils.ConnectionString, (HashObject)(object)this.PageParams);
        }

        [WebMethod]
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new IniApDetailDataSourceOther(AppUtils.ConnectionString, (HashObject)(object)this.PageParams);
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckViewCost()
        {
            return CommonFunc.CheckViewCost(2100);
        }

        [NeedSyncProxy]
        [WebMethod]
        public string CurrJxcPeriodToStartDate()
        {
            // CommonFunc is called once for the test and again for the value. A null or empty
            // period start gives the current logon date instead.
            if (string.IsNullOrEmpty(CommonFunc.CurrJxcPeriodToStartDate()))
            {
                return CurrentUser.GetCurrentLogOnDate();
            }
            else
            {
                return CommonFunc.CurrJxcPeriodToStartDate();
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public string CurrJxcPeriodToEndDate()
        {
            if (string.IsNullOrEmpty(CommonFunc.CurrJxcPeriodToEndDate()))
            {
                return CurrentUser.GetCurrentLogOnDate();
            }
            else
            {
                return CommonFunc.CurrJxcPeriodToEndDate();
            }
        }
    }

    [Serializable]
    public class IniApDetailDataSource : BaseReportPagerSource
    {
        public IniApDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] result = OperationReportProc.P_XIWA_GetIniArApDetail(dbHelper, queryParams);
            // A second result table, when returned, is kept as doSumTable for the summary row.
            if (result.Length > 1)
                doSumTable = result[1];
            return result[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumRow = this.GetSumData();
            // The footer shows the "total" field of the sum row.
            items.Add("total", sumRow["total"]);
        }
    }

    [Serializable]
    public class IniApDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public IniApDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] result = OperationReportProc.P_XIWA_GetIniArApDetail(dbHelper, queryParams);
            return result[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // This source registers the "total" item without a value, unlike the client-paged
            // source.
            items.Add("total");
        }
    }
}
