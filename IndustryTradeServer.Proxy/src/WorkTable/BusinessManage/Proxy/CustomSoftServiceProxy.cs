/*
 * Proxy fixed to a remote custom-software service address, adding no calls of its own.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WorkTable.BusinessManage.Proxy
{
    public class CustomSoftServiceProxy : PageServiceProxy
    {
        public CustomSoftServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.CustomSoftService.ajax") { }
    }
}
