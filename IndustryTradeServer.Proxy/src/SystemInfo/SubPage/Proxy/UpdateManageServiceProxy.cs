/*
 * Proxy with no calls of its own; it only binds the inherited PageServiceProxy behaviour to the
 * UpdateManageService path.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
    public class UpdateManageServiceProxy : PageServiceProxy
    {
        public UpdateManageServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.UpdateManageService.ajax") { }
    }
}
