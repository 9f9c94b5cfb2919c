/*
 * Proxy with no calls of its own; it only binds the inherited PageServiceProxy behaviour to the
 * LedgerManageService path.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
    public class LedgerManageServiceProxy : PageServiceProxy
    {
        public LedgerManageServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.LedgerManageService.ajax") { }
    }
}
