/*
 * Proxy bound to a remote top-management service address, adding no calls beyond those it
 * inherits.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
    public class TopManageServiceProxy : PageServiceProxy
    {
        public TopManageServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.TopManageService.ajax") { }
    }
}
