/*
 * Backs the bank journal query screen. Initialize refuses use unless CheckRPIniOver returns true,
 * then puts period data into the page context. The web methods supply form defaults, an opening
 * balance, and conversions between periods and dates. GetInfo fills the beginDate and endDate
 * fields through GetCurrData before reading them, so those fields only hold values after that
 * call.
 */
using System;
using System.Web;

using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;

using Carpa;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.Report
{
    /// <summary>
    /// 银行流水账
    /// </summary>
    public class BankWaterAcntQueryCondService : PageService
    {
        /// <summary>
        /// Set by GetCurrData from the stored procedure's output values; they stay null until it
        /// runs.
        /// </summary>
        protected string beginDate;
        protected string endDate;
        public override void Initialize()
        {
            base.Initialize();

            // 判断出纳账是否已经启用
            CommonFunc.CheckError(!CommonFunc.CheckRPIniOver(), "出纳账还没有启用，不能使用该模块。");

            Context["PeriodData"] = MonthCommon.GetPeriodData(true);
        }

        protected void GetCurrData()
        {
            int Directionparam = 1;
            string vchCode = string.Empty;

            // Direction 1 and an empty voucher code are passed as fixed arguments. The begin and
            // end dates come back as output values named @szBeginDate and @szEndDate.
            IHashObject resultData = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(Directionparam,
                vchCode);

            beginDate = resultData.GetValue<string>("@szBeginDate");
            endDate = resultData.GetValue<string>("@szEndDate");
        }


        /// <summary>
        /// 得到期间号对应的开始/结束日期
        /// </summary>
        [WebMethod]
        public IHashObject GetPeriodDates(int period)
        {
            string bd = "";
            string ed = "";
            IHashObject result = new HashObject();
            // SixPeriodToDate writes both dates through ref parameters; they stay empty strings if
            // it leaves them unset.
            MonthCommon.SixPeriodToDate(period, ref bd, ref ed);
            result["StartDate"] = bd;
            result["EndDate"] = ed;

            return result;
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetInfo()
        {
            IHashObject result = new HashObject();
            GetCurrData();

            result["StartDate"] = beginDate;
            result["EndDate"] = endDate;
            // todate repeats the end date, days is 0, and InState, RangeType and Direction are
            // fixed string defaults for the form.
            result["todate"] = endDate;
            result["days"] = 0;
            result["InState"] = "2";
            result["RangeType"] = "0";
            result["Direction"] = "2";
            result["Period"] = CommonFunc.GetPeriod();
            return result;
        }

        [WebMethod]
        public double GetRPBalance(HashObject param)
        {

            IHashObject RPParams = new HashObject();
            RPParams["Type"] = param.GetValue<int>("Type");
            RPParams["ATypeID"] = param.GetValue<string>("SubjectID");
            // The balance is taken as of the day before the requested start date, formatted
            // yyyy-MM-dd, so a start on the first of a month gives the last day of the previous
            // month. SubjectID is passed on as ATypeID.
            RPParams["EndDate"] = param.GetValue<DateTime>("StartDate").AddDays(-1).ToString("yyyy-MM-dd");

            IHashObject rsData = new HashObject();
            rsData = ReceiveAndPayOutProc.P_CN_GetRPBalance((HashObject)RPParams);

            return rsData.GetValue<double>("@Balance");
        }

        [WebMethod,NeedSyncProxy]
        public int GetDateToPeriod(string date)
        {
            return  ServerCommonLibrary.Common.MonthCommon.DateToSixPeriod(date);
        }

        [WebMethod, NeedSyncProxy]
        public string GetCurrentLogOnDate()
        {
            return ServerCommonLibrary.Common.CurrentUser.GetCurrentLogOnDate();
        }
    }
}
