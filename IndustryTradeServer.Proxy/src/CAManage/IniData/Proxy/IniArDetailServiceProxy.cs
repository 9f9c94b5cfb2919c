/*
 * Calls for the IniArDetail service on top of the base report proxy. Grid queries take a
 * caller-built queryParams object and send it whole under one key; the other calls send an empty
 * HashObject, so they carry no argument from this side. Each parameterless call has a callback
 * overload and a returning overload that reach the same remote method.
 */
namespace IndustryTradeServer.CAManage.IniData.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Report.Proxy;

    public class IniArDetailServiceProxy : BaseReportServiceProxy
    {
        public IniArDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.IniData.IniArDetailService.ajax")
        {
        }

        public void GetGridData(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetGridData", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }), onSuccess, null);
        }

        /// <summary>
        /// Sends exactly the same payload as GetGridData; only the remote method name differs.
        /// </summary>
        public void GetGridDataByServerPager(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("GetGridDataByServerPager", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }), onSuccess, null);
        }

        public void CheckViewCost(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckViewCost", new HashObject(), onSuccess, null);
        }

        public bool CheckViewCost()
        {
            return base.Invoke<bool>("CheckViewCost", new HashObject());
        }

        /// <summary>
        /// Both period-date calls return strings, so any date parsing is left to the caller.
        /// </summary>
        public void CurrJxcPeriodToStartDate(WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("CurrJxcPeriodToStartDate", new HashObject(), onSuccess, null);
        }

        public string CurrJxcPeriodToStartDate()
        {
            return base.Invoke<string>("CurrJxcPeriodToStartDate", new HashObject());
        }

        public void CurrJxcPeriodToEndDate(WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("CurrJxcPeriodToEndDate", new HashObject(), onSuccess, null);
        }

        public string CurrJxcPeriodToEndDate()
        {
            return base.Invoke<string>("CurrJxcPeriodToEndDate", new HashObject());
        }
    }
}
