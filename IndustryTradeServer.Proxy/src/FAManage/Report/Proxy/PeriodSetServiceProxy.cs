/*
 * Proxy for a period settings page. Each call has a callback form only and sends its arguments as
 * a HashObject of named values through the inherited Invoke. CheckSaveData and SaveData take the
 * same period and xml pair, so the same values can be checked and then saved. This class does not
 * enforce that order.
 */
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.FAManage.Report.Proxy
{
    public class PeriodSetServiceProxy : PageServiceProxy
    {
        public PeriodSetServiceProxy() :
            base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.PeriodSetService.ajax")
        { }


        /// <summary>
        /// 周期设置，删除年份
        /// </summary>
        /// <param name="year">年份</param>
        /// <param name="onSuccess">结果函数</param>
        public void DeleteYear(string year, WebServiceSucceedEventHandler onSuccess)
        {
            // year is sent as a string under "year", with no parsing or range check here.
            this.Invoke("DeleteYear", new HashObject(new string[] { "year" }, new object[] { year }), onSuccess);
        }
        /// <summary>
        /// 存货核算信息校验
        /// </summary>
        /// <param name="period">会计期间</param>
        /// <param name="xml">数据</param>
        /// <param name="onSuccess">结果函数</param>
        public void CheckSaveData(int period, string xml, WebServiceSucceedEventHandler onSuccess)
        {
            // Uses the non-generic handler, so no typed result is given to onSuccess, unlike
            // SaveData.
            this.Invoke("CheckSaveData", new HashObject(new string[] { "period", "xml" }, new object[] { period, xml }), onSuccess);
        }
        /// <summary>
        /// 保存信息
        /// </summary>
        /// <param name="period">会计期间</param>
        /// <param name="xml">数据</param>
        /// <param name="onSuccess">结果函数</param>
        public void SaveData(int period, string xml, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // Same two keys as CheckSaveData, in the same order, but the handler receives an int.
            this.Invoke<int>("SaveData", new HashObject(new string[] { "period", "xml" }, new object[] { period, xml }), onSuccess);

        }
        /// <summary>
        /// 判断是否有设置凭证类型为现金类的科目
        /// </summary>
        /// <param name="onSuccess">结果函数</param>
        public void CheckHasCashData(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Takes no arguments; an empty HashObject is sent and the bool reply goes to
            // onSuccess.
            this.Invoke<bool>("CheckHasCashData", new HashObject(), onSuccess);
        }

    }
}
