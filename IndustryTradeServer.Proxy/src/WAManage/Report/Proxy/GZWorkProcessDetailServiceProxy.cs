/*
 * Report proxy derived from DetailReportParentServiceProxy that adds period lookups and a grid
 * query to whatever the base provides. GetCWPeriod and CheckOpenPeriod each have a callback
 * overload and a returning overload. GetGridData is callback-only and yields an IHashObject.
 */
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;
namespace IndustryTradeServer.WAManage.Report.Proxy
{
    public class GZWorkProcessDetailServiceProxy : DetailReportParentServiceProxy
    {
        public GZWorkProcessDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZWorkProcessDetailService.ajax")
        {

        }

        public void GetCWPeriod(WebServiceSucceedEventHandler<
            int> onSuccess)
        {
            this.Invoke<int>("GetCWPeriod", new HashObject() { }, onSuccess, null);
        }

        public int GetCWPeriod()
        {
            return this.Invoke<int>("GetCWPeriod", new HashObject() { });
        }

        /// <summary>
        /// CheckOpenPeriod yields an int, not a bool, and the proxy does no mapping of that value.
        /// </summary>
        public void CheckOpenPeriod(int period, WebServiceSucceedEventHandler<
            int> onSuccess)
        {
            this.Invoke<int>("CheckOpenPeriod", new HashObject(new string[] { 
                "period" }, 
                new object[] { period }), onSuccess, null);
        }

        public int CheckOpenPeriod(int period)
        {
            return this.Invoke<int>("CheckOpenPeriod", new HashObject(new string[] { 
                "period" }, 
                new object[] { period }));
        }

        /// <summary>
        /// queryParams is sent as a single nested value under the key "queryParams".
        /// </summary>
        public void GetGridData(IHashObject queryParams, WebServiceSucceedEventHandler<
            IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetGridData", new HashObject(new string[] { 
                "queryParams" }, 
                new object[] { queryParams }), onSuccess, null);
        }

    }
}
