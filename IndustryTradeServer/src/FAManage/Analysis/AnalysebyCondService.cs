/*
 * Backs the analysis-by-condition page: Initialize puts the current period and current year into
 * Context, and two web methods return the period and year option lists from MonthCommon. Both
 * lists are requested with the argument false.
 */
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Analysis
{
    public class AnalysebyCondService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Period"] = CommonFunc.GetPeriod();
            Context["CurrentYear"] = CommonFunc.GetCurrentYear();
        }

        [WebMethod, NeedSyncProxy]
        public System.Collections.Generic.List<string> GetPeriodData()
        {
             // Passes false to MonthCommon.GetPeriodData; GetYearData below receives the same
             // argument.
             return MonthCommon.GetPeriodData(false);
        }

        [WebMethod, NeedSyncProxy]
        public System.Collections.Generic.List<string> GetYearData()
        {
            return MonthCommon.GetYearData(false);
        }
    }
}
