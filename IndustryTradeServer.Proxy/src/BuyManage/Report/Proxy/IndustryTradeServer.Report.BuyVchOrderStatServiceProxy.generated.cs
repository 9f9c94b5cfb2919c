/*
 * Proxy for a purchase order statistics report built on GatherReportParentServiceProxy. It adds
 * GetCurrPeriodToEndDate, which takes no arguments and yields a string.
 */
using CommonServer.Report.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    public class BuyVchOrderStatServiceProxy 
           : GatherReportParentServiceProxy
    {
        public BuyVchOrderStatServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyVchOrderStatService.ajax")
        {
        }

        public void GetCurrPeriodToEndDate(WebServiceSucceedEventHandler<string> onSuccess)
        {
            // An empty HashObject is still sent, because Invoke takes a request object even when
            // there are no arguments.
            this.Invoke<string>(
                "GetCurrPeriodToEndDate",
                new HashObject(),
                onSuccess
            );
        }

        public string GetCurrPeriodToEndDate()
        {
            // Same request as the callback overload, but the string is returned to the caller.
            return this.Invoke<string>(
                "GetCurrPeriodToEndDate",
            new HashObject()
            );
        }

    }
}
