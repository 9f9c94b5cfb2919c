using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.SystemInfo.SubPage.Proxy
{
    /// <summary>
    /// Proxy with no calls of its own; only the base class's calls reach this service path.
    /// </summary>
    public class BillBuyManageServiceProxy : PageServiceProxy
    {
        public BillBuyManageServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.BillBuyManageService.ajax")
        {
            
        }
    }
}
