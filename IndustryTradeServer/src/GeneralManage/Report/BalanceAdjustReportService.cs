/*
 * Sets up the balance adjustment report page. Initialize defaults the query date to the later of
 * the cashier opening date and the login date, and exposes the hint and dates through Context.
 * GetRPOpenDate returns the opening date and also stores it in rpBeginDate. SetQueryParams clears
 * the account and sets todate to the login date. GetGridData builds the report data source.
 */
using System;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

using CommonServer.Report;

namespace IndustryTradeServer.GeneralManage.Report
{
    //余额调节表
    public class BalanceAdjustReportService:RPBaseReportService
    {
        /// <summary>
        /// Only filled as a side effect of GetRPOpenDate, so it is read in Initialize after that
        /// call.
        /// </summary>
        protected string rpBeginDate;

        public override void Initialize()
        {
            base.Initialize();

            string rpOpenDate = GetRPOpenDate();
            string curLoginDate = CurrentUser.GetCurrentLogOnDate();

            //重新登录时,查询条件为启用日期           
            Context["logDate"] = (DateTime.Parse(rpOpenDate)
                >DateTime.Parse(curLoginDate)) 
                ? rpOpenDate : curLoginDate;

            Context["rpOpenDate"] = "提示：截止日期不能小于出纳启用日期(" + rpOpenDate + ")。";
            Context["RPBeginDate"] = rpBeginDate;
            // Calls GetRPOpenDate a second time, which runs the procedure again and overwrites
            // rpBeginDate.
            Context["ChuNaDate"] = GetRPOpenDate();

        }

        /// <summary>
        /// 获取[往来启用会计期间] 
        /// </summary>
        protected string GetRPOpenDate()
        {
            IHashObject rpOpenPeroidInfo = new HashObject();
            // int.Parse throws when the RPOpenMonth system value is not numeric.
            int periodNo = int.Parse(CommonFunc.GetSysValue("RPOpenMonth"));
            rpOpenPeroidInfo = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(3, periodNo);
            // Falls back to the year start date when the result lacks @szBeginDate.
            rpBeginDate = rpOpenPeroidInfo.GetValue<string>("@szBeginDate"
                , CommonFunc.GetYearStartDate());

            return rpBeginDate;
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            queryParams["atypeid"] = "";
            queryParams["todate"] = CurrentUser.GetCurrentLogOnDate();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BalanceAdjustReportDataSource(AppUtils.ConnectionString, queryParams);
        }
    }
}
