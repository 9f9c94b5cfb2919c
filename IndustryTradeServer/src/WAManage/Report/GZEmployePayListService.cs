/*
 * Employee pay list report: Initialize resolves the period, seeds the page parameters and a detain
 * flag, and GetGridData hands the query parameters to a pager source that runs stored procedure
 * P_XIWA_GetPrintPayBar. The procedure's first result table becomes the grid rows and a second
 * one, when returned, becomes the sum table. GetSalaryItemList picks the salary item columns for
 * the queried period.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
using CommonServer;
using System.Data;
using CommonServer.Report;
using IndustryTradeServer.WAManage.BusinessManage;

namespace IndustryTradeServer.WAManage.Report
{
    public class GZEmployePayListService : GatherReportParentService
    {
        public override void Initialize()
        {
            this.functionno = 1284;
            // SelectIndex 0 means the current period; CheckOpenPeriod resolves it and throws when
            // it falls before the opening period, so an invalid period stops initialization before
            // base.Initialize runs.
            int iPeriod = base.PageParams.GetValue<int>("SelectIndex");
            iPeriod = CheckOpenPeriod(iPeriod);
            PageParams["Type"] = "E";
            PageParams["Period"] =iPeriod;
            PageParams["InheritPeriod"] = iPeriod;
            PageParams["DTypeID"] = "";
            this.UseDoublePage = false;
            base.Initialize();
            // Convert.ToUInt32 throws on negative or non-numeric text; any value of 1 or more
            // turns DetainType on.
            Context["DetainType"] = Convert.ToUInt32(GetSysValueCW("GZDetainZero")) >= 1;
        }
        [WebMethod]
        [NeedSyncProxy]
        public int GetCWPeriod()
        {
            return CommonFunc.GetPeriod();
        }

        [WebMethod]
        [NeedSyncProxy]
        public int CheckOpenPeriod(int period)
        {
            if (period == 0)
                period = CommonFunc.GetPeriod();
            // For example, with OpenPeriod 3 a period of 2 is rejected and a period of 3 passes.
            CommonFunc.CheckError((AppUtils.ToInt32(GetSysValueCW("OpenPeriod")) > period), "不能选择开账月份前的月份。");
            return period;
        }

        [WebMethod]
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GZEmployeePayListPageDataSource(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetSysValueCW(string name)
        {
            return CommonFunc.GetSysValue(name);
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetSalaryItemList()
        {
            // When the period has no salary items of its own, the general salary item list is used
            // instead.
            DataTable dt = GZDbHelp.GetPaySalaryItemList(this.queryParams.GetValue<int>("Period"));
            if (!(dt.Rows.Count > 0))
                dt = GZDbHelp.GetSalaryItemList();

            return dt;
        }

    }

    [Serializable]
    public class GZEmployeePayListPageDataSource : BaseReportPagerSource
    {
        public GZEmployeePayListPageDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            int iPeriod = this.queryParams.GetValue<int>("Period");
            if (iPeriod == 0)
                iPeriod = CommonFunc.GetPeriod();
            dbHelper.AddParameter("@Type", queryParams.GetValue<string>("Type"));
            // The same resolved period goes into both @Period and @InheritPeriod; the three char
            // flags below are fixed for this report.
            dbHelper.AddParameter("@Period", iPeriod);
            dbHelper.AddParameter("@DShowType", 'Y');
            dbHelper.AddParameter("@ShowDimission", 'N');
            dbHelper.AddParameter("@cMode", 'O');
            dbHelper.AddParameter("@InheritPeriod", iPeriod);
            dbHelper.AddParameter("@DTypeID", queryParams.GetValue<string>("DTypeID"));

            DataTable[] dts= dbHelper.ExecuteProcedureEx("P_XIWA_GetPrintPayBar");

            DataTable dt = dts[0];
            if (dts.Length > 1)
                this.doSumTable = dts[1];
            return dt;

        }
    }
}
