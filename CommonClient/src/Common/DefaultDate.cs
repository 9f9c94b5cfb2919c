/*
 * Supplies default begin and end date strings for queries, both derived from the current log-on
 * date through a report query service proxy. Each public getter builds a fresh result, so every
 * call repeats the proxy calls.
 */
using Carpa.Collections;
using CommonServer.Common.Proxy;

namespace CommonClient.Common
{
    public class DefaultDate
    {
        ///<summary>
        ///获取默认开始时间
        ///</summary>
        public static string GetDefaultBeginDate()
        {
            return GetDefaultDate().GetValue<string>("BeginDate");
        }

        ///<summary>
        ///获取默认结束时间
        ///</summary>
        public static string GetDefaultEndDate()
        {
            return GetDefaultDate().GetValue<string>("EndDate");
        }

        /// <summary>
        /// 获取默认日期
        /// </summary>
        /// <returns></returns>
        private static IHashObject GetDefaultDate()
        {
            IHashObject result = new HashObject();
            string logOnDate = ClientCommonLibrary.Common.GlobalStaticParams.CurrLogOnDate;
            ReportQueryServiceProxy proxy = new ReportQueryServiceProxy();
            // When the check passes, the range runs from the start date of the period containing
            // the log-on date up to the log-on date; otherwise both ends are the log-on date
            // itself.
            if (proxy.CheckDateInDisCheckOutPeriod(logOnDate))
            {
                result["BeginDate"] = proxy.GetPeriodToStartDate(proxy.DateToPeriod(logOnDate));
                result["EndDate"] = logOnDate;
            }
            else
            {
                result["BeginDate"] = logOnDate;
                result["EndDate"] = logOnDate;
            }
            return result;
        }
    }
}
