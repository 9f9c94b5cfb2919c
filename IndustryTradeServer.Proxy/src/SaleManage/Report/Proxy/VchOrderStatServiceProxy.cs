/*
 * Proxy for the order statistics report service. It adds a parameterless lookup of the current
 * period end date, in callback and blocking forms, both returning a string.
 */
using CommonServer.Report.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class VchOrderStatServiceProxy : GatherReportParentServiceProxy
    {
        public VchOrderStatServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.VchOrderStatService.ajax")
        { }

        public void GetCurrentPeriodEndDate(WebServiceSucceedEventHandler<string> onSuccess)
        {
            // An empty HashObject is sent because the remote method takes no arguments.
            base.Invoke<string>("GetCurrentPeriodEndDate", new HashObject(), onSuccess, null);
        }

        public string GetCurrentPeriodEndDate()
        {
            return base.Invoke<string>("GetCurrentPeriodEndDate", new HashObject());
        }
    }
}
