/*
 * Binds a PageServiceProxy to the IniBeginDataCalBalanceService .ajax path and adds no operations
 * of its own.
 */
using Carpa.Net;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    public class IniBeginDataCalBalanceServiceProxy:PageServiceProxy
    {
        public IniBeginDataCalBalanceServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.IniBeginDataCalBalanceService.ajax")
        { }
    }
}
