/*
 * Proxy bound to the print-configuration service path that declares no methods of its own, relying
 * only on PageServiceProxy.
 */
using Carpa.Net;
using Carpa.Collections;



namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    public class AtypePrintConfigServiceProxy : Carpa.Net.PageServiceProxy
    {
        public AtypePrintConfigServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.AtypePrintConfigService.ajax")
        {
        }
    
    }
}
