/*
 * Points a DetailReportParentServiceProxy at the commission cost detail service. It declares no
 * members, so every request goes through inherited operations.
 */
namespace IndustryTradeServer.SaleManage.Report.Commission.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;
    using CommonServer.Report.Proxy;

    public class CommissionCostDetailServiceProxy : DetailReportParentServiceProxy 
    {
        public CommissionCostDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.Commission.CommissionCostDetailService.ajax")
        {
        }
    }
}
