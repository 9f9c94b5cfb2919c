// Proxy Source File Of DealingsManageService.ajax

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy {
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Declares no calls of its own; only the inherited PageServiceProxy members are bound to this
    /// service path.
    /// </summary>
    public class DealingsManageServiceProxy : PageServiceProxy {

        public DealingsManageServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.DealingsManageService.ajax") {
        }
    }
}
