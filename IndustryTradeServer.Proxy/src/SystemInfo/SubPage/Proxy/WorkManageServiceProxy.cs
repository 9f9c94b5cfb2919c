/*
 * Client proxy that binds its PageServiceProxy base to the WorkManageService .ajax path.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
    public class WorkManageServiceProxy : PageServiceProxy
    {
        public WorkManageServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.WorkManageService.ajax") { }    
    }
}
