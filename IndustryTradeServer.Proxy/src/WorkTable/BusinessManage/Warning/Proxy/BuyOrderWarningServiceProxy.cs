/*
 * Binds the warning base proxy to the BuyOrderWarningService path and adds no requests of its own.
 */
using Carpa.Net;
using Carpa.Collections;


namespace IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy
{
    public class BuyOrderWarningServiceProxy : BaseWarningParentServiceProxy
    {
        public BuyOrderWarningServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Warning.BuyOrderWarningService.ajax") {}
        
    }
}
