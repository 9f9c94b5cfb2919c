// Proxy Source File Of IniSettleAccountsHintService.ajax

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy {
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Declares no calls of its own; the constructor only binds the inherited PageServiceProxy to
    /// this service path.
    /// </summary>
    public class IniSettleAccountsHintServiceProxy : PageServiceProxy {

        public IniSettleAccountsHintServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.IniSettleAccountsHintService.ajax") {
        }
    }
}
