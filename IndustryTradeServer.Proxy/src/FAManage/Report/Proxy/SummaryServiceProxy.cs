/*
 * Proxy that adds no members. It only gives AccountQueryBaseServiceProxy the service path, so all
 * its calls are inherited.
 */
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.FAManage.Report.Proxy
{
    public class SummaryServiceProxy:IndustryTradeServer.FAManage.Common.Proxy.AccountQueryBaseServiceProxy
    {
        public SummaryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.SummaryService.ajax")
        { }
    }
}
