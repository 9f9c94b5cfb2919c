/*
 * Points a DetailReportParentServiceProxy at the allocation detail service path. It has no members
 * of its own, so the inherited operations serve every request.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;
    using CommonServer.Report.Proxy;

    public class AllocationDetailServiceProxy : DetailReportParentServiceProxy 
    {
        public AllocationDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.AllocationDetailService.ajax")
        {
        }
    }
}
