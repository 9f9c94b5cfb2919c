/*
 * Proxy with no calls of its own; it only binds the inherited PageServiceProxy behaviour to the
 * IniHintResultService path.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class IniHintResultServiceProxy : PageServiceProxy
    {
        public IniHintResultServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.IniHintResultService.ajax") { }
    }
}
