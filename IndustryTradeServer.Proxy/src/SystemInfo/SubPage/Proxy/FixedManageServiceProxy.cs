/*
 * Client proxy that binds its PageServiceProxy base to the FixedManageService .ajax path.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
    public class FixedManageServiceProxy : PageServiceProxy
    {
        public FixedManageServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.FixedManageService.ajax") { }    
    }
}
