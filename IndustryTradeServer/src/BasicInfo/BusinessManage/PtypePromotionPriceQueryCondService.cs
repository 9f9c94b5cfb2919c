/*
 * Sets the default date range for a promotion-price query page. The current period from
 * MonthCommon is turned into start and end date strings, which are then widened so the range
 * always includes the logged-on date. Initialize stores the result in Context as BeginDate and
 * EndDate.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using System.Data;
namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class PtypePromotionPriceQueryCondService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            string startDate = string.Empty, endDate = string.Empty;
            GetInitQueryDate(ref startDate, ref endDate);
            DateTime CurrentDate = Convert.ToDateTime(PageParams.GetValue<string>("LogOnDate"));
            // The begin date is the earlier of the period start and the log-on date, and the end
            // date on the next line is the later of the period end and the log-on date. The
            // comparison uses parsed DateTime values, but the strings are what get stored.
            this.Context["BeginDate"] = Convert.ToDateTime(startDate) > CurrentDate ? PageParams.GetValue<string>("LogOnDate") : startDate;
            this.Context["EndDate"] = Convert.ToDateTime(endDate) > CurrentDate ? endDate : PageParams.GetValue<string>("LogOnDate");
        }
        private void GetInitQueryDate(ref string startDate, ref string endDate)
        {
            int jxcPeriod = Convert.ToInt32(MonthCommon.GetCurrentJxcPeriodSix());
            MonthCommon.SixPeriodToDate(jxcPeriod, ref startDate, ref endDate);
        }
    }
}
