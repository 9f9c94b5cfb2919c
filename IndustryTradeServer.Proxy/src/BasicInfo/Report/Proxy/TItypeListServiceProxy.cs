/*
 * Binds the list-report base proxy to the TItypeListService path and adds no requests beyond what
 * that base class provides.
 */
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;


namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
    public class TItypeListServiceProxy : BaseListServiceProxy
    {
        public TItypeListServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.TItypeListService.ajax") {}
        
    }
}
