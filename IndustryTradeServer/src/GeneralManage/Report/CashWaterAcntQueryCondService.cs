/*
 * Serves the cash journal query condition page. Initialization requires the cashier ledger to be
 * enabled and then loads the period list. The web methods give the client its default filters, the
 * dates of a period, the period for a date, the login date, and an account's balance up to the day
 * before a start date. GetInfo calls GetCurrData to fill the beginDate and endDate fields before
 * it reads them.
 */
using System;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;

using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.GeneralManage.Report
{
    public class CashWaterAcntQueryCondService : PageService
    {
        /// <summary>
        /// Filled only by GetCurrData, so both are null until it has run.
        /// </summary>
        protected string beginDate;
        protected string endDate;

        public override void Initialize()
        { 
            base.Initialize();
            CommonFunc.CheckError(!CommonFunc.CheckRPIniOver(), "出纳账还没有启用，不能使用该模块。");

            Context["PeriodData"] = MonthCommon.GetPeriodData(true);
        }

        protected void GetCurrData()
        {
            int cMode = 1; //1-空表示不查询本期、本年的期初日期；2-查询本年的期初日期；3-查询本期的日期
            string cDate = string.Empty;
            // The output keys keep the @ prefix of the procedure's parameter names.
            IHashObject outputReturn = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(cMode, cDate);
            beginDate = outputReturn.GetValue<string>("@szBeginDate");
            endDate = outputReturn.GetValue<string>("@szEndDate");
        }


        /// <summary>
        /// 根据选择的会计期间,获取期间开始日和期间截至日
        /// </summary>
        /// <param name="period">会计期间</param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject GetPeriodDates(int period)
        {
            string startDate = "";
            string endDate = "";
            IHashObject result = new HashObject();

            // Start and end dates come back through the ref arguments; they stay empty strings if
            // the helper leaves them unset.
            MonthCommon.SixPeriodToDate(period, ref startDate, ref endDate);
            result["StartDate"] = startDate;
            result["EndDate"] = endDate;

            return result;
        }


        /// <summary>
        /// 获取所需信息
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject GetInfo()
        {
            // EndDate and todate both take the period end from GetCurrData; the other entries are
            // fixed defaults for the filter controls.
            IHashObject reutrnObj = new HashObject();
            GetCurrData();
            reutrnObj["StartDate"] = beginDate;//起始日期
            reutrnObj["EndDate"] = endDate; //结束日期
            reutrnObj["todate"] = endDate; //结束截至日期
            reutrnObj["days"] = 0; //已过期天数

            reutrnObj["InState"] = "2"; //默认收支状态为：全部
            reutrnObj["RangeType"] = "0"; // 默认查询区间为:入账日期

            reutrnObj["Direction"] = "2"; //默认查现金流量项目累计为:支出
            //取当前会计期间
            reutrnObj["Period"] = CommonFunc.GetPeriod();

            return reutrnObj;
        }


        /// <summary>
        /// 查现金账户的初始余额 
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [WebMethod]
        public double GetRPBalance(HashObject param)
        {
            IHashObject obj = new HashObject();
            obj["Type"] = param.GetValue<int>("Type");
            obj["ATypeID"] = param.GetValue<string>("SubjectID");
            // The balance is read up to the day before StartDate, so a start on the first of a
            // month gives the last day of the previous month, formatted yyyy-MM-dd.
            // GetValue<DateTime> needs StartDate to be convertible to a date.
            obj["EndDate"] = param.GetValue<DateTime>("StartDate").AddDays(-1).ToString("yyyy-MM-dd");

            IHashObject result = new HashObject();
            // The balance comes back as the procedure's @Balance output parameter.
            result = ReceiveAndPayOutProc.P_CN_GetRPBalance((HashObject)obj);
            return result.GetValue<double>("@Balance");
        }


        [WebMethod]
        [NeedSyncProxy]
        public int GetDateToPeriod(string date)
        {
            return MonthCommon.DateToSixPeriod(date);
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetCurrentLogOnDate()
        {
            return ServerCommonLibrary.Common.CurrentUser.GetCurrentLogOnDate();
        }
    }
}
