/*
 * Binds a client proxy to the ExportBillDataQueryService endpoint. It adds no members, so every
 * call it offers comes from PageServiceProxy.
 */
using CommonServer.Report.Proxy;
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class ExportBillDataQueryServiceProxy : PageServiceProxy
    {
        public ExportBillDataQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.ExportBillDataQueryService.ajax")
        {
            
        }
    }
}
