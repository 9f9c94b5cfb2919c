/*
 * Backs the financial index analysis page. Initialize puts the current year and period from system
 * values into Context, and two web methods return the year and period lists from MonthCommon.
 */
using System.Collections.Generic;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 财务指标分析查询
    /// 财务指标分析查询
    /// </summary>
    public class FinancialIndexAnalysisQueryService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Both values are read from system settings on every page load, so the page starts on
            // whatever year and period those settings hold.
            Context["CurrentYear"] = CommonFunc.GetSysValue("CurrentYear");
            Context["CurrentPeriod"] = CommonFunc.GetSysValue("Period");
        }

        /// <summary>
        /// 获取会计期间数据。
        /// 获取会计期间数据
        /// </summary>
        /// <returns></returns>
        [WebMethod(true)]
        [NeedSyncProxy]
        public List<string> GetPeriodData()
        {
            return MonthCommon.GetPeriodData(false);
        }

        /// <summary>
        /// 获取年份数据。
        /// 获取年份数据
        /// </summary>
        /// <returns></returns>
        [WebMethod(true)]
        [NeedSyncProxy]
        public List<string> GetYearData()
        {
            return MonthCommon.GetYearData(false);
        }
    }
}
