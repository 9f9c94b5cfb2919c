// Proxy Source File Of StoreManageService.ajax

namespace IndustryTradeServer.SystemInfo.SubPage.Proxy {
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Declares no calls of its own; only the inherited PageServiceProxy members are bound to this
    /// service path.
    /// </summary>
    public class StoreManageServiceProxy : PageServiceProxy {

        public StoreManageServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.SubPage.StoreManageService.ajax") {
        }
    }
}
