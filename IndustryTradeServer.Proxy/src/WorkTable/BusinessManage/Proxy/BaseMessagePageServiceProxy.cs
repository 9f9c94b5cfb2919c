/*
 * Binds the page base proxy to the BaseMessagePageService path and adds no requests of its own.
 */
using Carpa.Net;
using Carpa.Collections;


namespace IndustryTradeServer.WorkTable.BusinessManage.Proxy
{
    public class BaseMessagePageServiceProxy : PageServiceProxy
    {
        public BaseMessagePageServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.BaseMessagePageService.ajax") {}
        
    }
}
