/*
 * Wraps calls to a remote factory-calendar service. Each method packs its arguments into a
 * HashObject keyed by name and hands it, with the remote method name, to the inherited Invoke.
 * Every call here takes an onSuccess handler and returns nothing, so results arrive through the
 * handler rather than as return values. The holiday list, the month's calendar data and the year
 * and month lists come back as IList, and the insert-or-delete call reports a bool.
 */
using System;
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
    public class FactoryCalendarServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// The address of the remote service is handed to the base class here, and each Invoke
        /// below names a method on it.
        /// </summary>
        public FactoryCalendarServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.FactoryCalendarService.ajax") { }

        #region 1.根据日期取出数据集合
        /// <summary>
        /// 1.根据日期取出数据集合
        /// </summary>
        public void GetHoliday(string date, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string st = "GetHoliday";
            string[] sn = { "date" };
            object[] sv = { date };
            Invoke<IList>(st, new HashObject(sn, sv), onSuccess);
        }
        #endregion

        #region 2.增加/修改/删除
        /// <summary>
        /// 2.增加/修改/删除
        /// </summary>
        public void InsertOrDeleteHoliday(string cmode, string date, int lmode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string st = "InsertOrDeleteHoliday";
            // Key and value arrays are passed side by side, so cmode, date and lmode must keep the
            // same order in both arrays, or a value would travel under the wrong key.
            string[] sn = { "cmode", "date", "lmode" };
            object[] sv = { cmode, date, lmode };
            Invoke<bool>(st, new HashObject(sn, sv), onSuccess);
        }
        #endregion

        #region 3.取出本月的放假日的天数
        /// <summary>
        /// 3.取出本月的放假日的天数
        /// </summary>
        public void GetDataCalendarList(DateTime nowday, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string st = "GetDataCalendarList";
            string[] sn = { "nowday" };
            object[] sv = { nowday };
            Invoke(st, new HashObject(sn, sv), onSuccess);
        }
        #endregion

        #region 4.取出年度数据
        /// <summary>
        /// 4.取出年度数据
        /// </summary>
        public void GetYearList(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke("GetYearList", new HashObject(), onSuccess);
        }
        #endregion

        #region 5.取出月度数据
        /// <summary>
        /// 5.取出月度数据
        /// </summary>
        public void GetMonthList(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke("GetMonthList", new HashObject(), onSuccess);
        }
        #endregion
    }
}
