/*
 * Proxy with no calls of its own; it only binds the inherited PageServiceProxy behaviour to the
 * StockManageService path.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy
{
    public class StockManageServiceProxy : PageServiceProxy
    {
        public StockManageServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.StockManageService.ajax") { }
    }
}
