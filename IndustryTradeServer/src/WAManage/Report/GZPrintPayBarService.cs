/*
 * Serves a payroll pay-slip report. Initialize resolves and validates the period before the base
 * report setup runs. GetGridData hands the query parameters to GZPrintPayBarPageDataSource, whose
 * DoQuery runs the P_XIWA_GetPrintPayBar procedure for one period. A period of 0 means the current
 * accounting period from CommonFunc.GetPeriod, both on page load and when the grid query runs. The
 * procedure's first result set becomes the grid, and an optional second one becomes the summary
 * table.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using IndustryTradeServer.WAManage.BusinessManage;

namespace IndustryTradeServer.WAManage.Report
{
    public class GZPrintPayBarService : DetailReportParentService
    {
        public override void Initialize()
        {
            // functionno, the period and UseDoublePage are all set before base.Initialize, so the
            // base report setup sees them.
            functionno = 1283;
            int SelectIndex = PageParams.GetValue<int>("SelectIndex");
            // Turns 0 into the current period, and stops the page if the result is earlier than
            // the opening period.
            SelectIndex = CheckOpenPeriod(SelectIndex);
            PageParams["Period"] = SelectIndex;
            UseDoublePage = false;

            base.Initialize();
            // A setting value of 1 or more gives true, while "0" or a null string gives false.
            Context["DetainType"] = Convert.ToUInt32(GetSysValueCW("GZDetainZero")) < 1 ? false : true;
        }


        [NeedSyncProxy]
        [WebMethod]
        public int GetCWPeriod()
        {
            return CommonFunc.GetPeriod();
        }

        /// <summary>
        /// 保存完成后新建时的月份检验
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public int CheckOpenPeriod(int period)
        {
            period = (period == 0 ? CommonFunc.GetPeriod() : period);
            // Example: with an opening period of 3, a requested period of 2 is rejected, while 3
            // or later is returned unchanged.
            CommonFunc.CheckError(period < AppUtils.ToInt32(GetSysValueCW("OpenPeriod")), "不能选择开账月份前的月份。");
            return period;
        }

        [WebMethod]
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GZPrintPayBarPageDataSource(AppUtils.ConnectionString, queryParams);
        }

        [NeedSyncProxy]
        [WebMethod]
        public string GetSysValueCW(string name)
        {
            return CommonFunc.GetSysValue(name);
        }
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetSalaryItemList()
        {
            DataTable dt = GZDbHelp.GetPaySalaryItemList(queryParams.GetValue<int>("Period"));
            // When the period has no saved pay-slip items, the general salary item list is
            // returned instead.
            if (dt.Rows.Count <= 0)
                dt = GZDbHelp.GetSalaryItemList();
            return dt;
        }
    }
    [Serializable]
    public class GZPrintPayBarPageDataSource : BaseReportPagerSource
    {
        public GZPrintPayBarPageDataSource(String value, HashObject queryParams)
            : base(value, queryParams)
        {
        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            int Period = queryParams.GetValue<int>("Period");
            // Applies the same 0-means-current rule as CheckOpenPeriod, but without the
            // opening-period check.
            Period = Period == 0 ? CommonFunc.GetPeriod() : Period;
            dbHelper.AddParameter("@Type", "E");                                                                    //人员薪酬打印条
            dbHelper.AddParameter("@Period", Period);
            dbHelper.AddParameter("@DShowType", "Y");                                                               //Y-全显示，N-不显示
            dbHelper.AddParameter("@ShowDimission", "N");                                                           //Y-显示离职人员，N-不显示
            dbHelper.AddParameter("@cMode", "O");                                                                   //提取一个月数据
            dbHelper.AddParameter("@InheritPeriod", Period);                                                        //继续上时间
            dbHelper.AddParameter("@DTypeID", "");
            DataTable[] DtAll = dbHelper.ExecuteProcedureEx("P_XIWA_GetPrintPayBar");
            // doSumTable is set only when the procedure returns a second result set.
            if (DtAll.Length > 1)
                doSumTable = DtAll[1];
            return DtAll[0];
        }
    }
}
