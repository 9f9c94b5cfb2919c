/*
 * Proxy that declares no calls of its own; it only hands its service path to PageServiceProxy, so
 * every call comes from there.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
    public class StockListServiceProxy
            : PageServiceProxy
    {
        public StockListServiceProxy() 
            : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.StockListService.ajax")
        {
        }
    }
}
