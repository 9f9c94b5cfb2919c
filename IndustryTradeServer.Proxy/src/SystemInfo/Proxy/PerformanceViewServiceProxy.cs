/*
 * Binds the inherited PageServiceProxy calls to the PerformanceView service address and declares
 * no other members.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SystemInfo.Proxy
{
    public class PerformanceViewServiceProxy : PageServiceProxy
    {
        public PerformanceViewServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.PerformanceViewService.ajax") { }
    }
}
