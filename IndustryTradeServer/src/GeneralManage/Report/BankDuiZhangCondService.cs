/*
 * Serves the bank reconciliation condition page and refuses to load unless the cashier ledger is
 * enabled. Client calls convert periods to date ranges and back, supply default filter values, and
 * compute an account's opening balance. GetInfo fills the beginDate and endDate fields through
 * GetCurrData before reading them, so those fields hold values only after that call.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.Report
{
    public class BankDuiZhangCondService : PageService
    {
        /// <summary>
        /// 开始机制日期
        /// </summary>
        protected string beginDate;

        /// <summary>
        /// 结束机制日期
        /// </summary>
        protected string endDate;

        /// <summary>
        /// The ledger check comes after base.Initialize, so PeriodData is placed in Context only
        /// when the check passes.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            CommonFunc.CheckError(!CommonFunc.CheckRPIniOver(), "出纳帐还没有启用，不能使用该模块。");
            Context["PeriodData"] = MonthCommon.GetPeriodData(true);
        }
        protected void GetCurrData()
        {
            int CalendarType = 1;//收付核算期间取凭证期间
            string period = string.Empty;
            // Calendar type 1 and an empty period are passed to the procedure, and the range is
            // read back from its @szBeginDate and @szEndDate output values.
            IHashObject info = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(CalendarType, period);
            beginDate = info.GetValue<string>("@szBeginDate");
            endDate = info.GetValue<string>("@szEndDate");
        }

        /// <summary>
        /// 根据期间取机制区间
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject GetPeriodDates(int period)
        {
            string startDate = "";
            // This local endDate hides the field of the same name, so this method neither reads
            // nor changes the instance fields.
            string endDate = "";

            IHashObject info = new HashObject();

            // Both dates start as empty strings and are filled by reference from the period number
            // before being copied into the result.
            MonthCommon.SixPeriodToDate(period,ref startDate,ref endDate);

            info["StartDate"] = startDate;
            info["EndDate"] = endDate;
            return info;
        }


        /// <summary>
        /// 取得收付待核窗体所需的相关日期
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetInfo()
        {
            IHashObject info = new HashObject();
            GetCurrData();

            info["StartDate"] = beginDate;
            info["EndDate"] = endDate;
            // todate repeats the period end date; days, InState, RangeType and Direction are fixed
            // defaults sent to the client as given.
            info["todate"] = endDate;
            info["days"] = 0;
            info["InState"] = "2";
            info["RangeType"] = "0";
            info["Direction"] = "2";
            info["Period"] = CommonFunc.GetPeriod();
            return info;
        }

        /// <summary>
        /// 计算账簿期初余额
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public double GetRPBalance(HashObject param)
        {
            IHashObject condition = new HashObject();
            condition["Type"] = param.GetValue<int>("Type");
            condition["ATypeID"] = param.GetValue<string>("SubjectID");
            // The balance is taken as of the day before StartDate. For example, a StartDate on the
            // first of a month yields the last day of the previous month, formatted yyyy-MM-dd.
            // SubjectID is sent to the procedure as ATypeID.
            condition["EndDate"] = param.GetValue<DateTime>("StartDate").AddDays(-1).ToString("yyyy-MM-dd");
            
            IHashObject info = new HashObject();
            info = ReceiveAndPayOutProc.P_CN_GetRPBalance((HashObject)condition);
            // The HashObject created above is replaced by the procedure's result, and only its
            // @Balance output is returned.
            return info.GetValue<double>("@Balance");
        }

        [WebMethod]
        [NeedSyncProxy]
        public int GetDateToPeriod(string date)
        {
            // Maps a date string to the period number that GetPeriodDates takes.
            return MonthCommon.DateToSixPeriod(date);
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetCurrentLogOnDate()
        {
            return CurrentUser.GetCurrentLogOnDate();
        }
    }
}
