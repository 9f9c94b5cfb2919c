/*
 * Proxy bound to the PSaleCostQueryService path with no members of its own; all calls come from
 * DetailReportParentServiceProxy.
 */
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.SaleManage.Report.Proxy {
    public class PSaleCostQueryServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy {
        public PSaleCostQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.PSaleCostQueryService.ajax") {
        }
    }
}
