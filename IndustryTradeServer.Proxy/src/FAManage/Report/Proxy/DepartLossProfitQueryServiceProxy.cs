/*
 * Proxy that only binds its service path to PageServiceProxy and declares no calls of its own.
 */
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.FAManage.Report.Proxy
{
    public class DepartLossProfitQueryServiceProxy : PageServiceProxy
    {
        public DepartLossProfitQueryServiceProxy() :
            base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.DepartLossProfitQueryService.ajax")
        { }
    }
}
