/*
 * Report proxy with no calls of its own; it only binds the inherited BaseReportServiceProxy
 * behaviour to the PSaleCostDetailService path.
 */
using Carpa.Net;
using CommonServer.Report.Proxy;
using Carpa.Collections;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class PSaleCostDetailServiceProxy : BaseReportServiceProxy
    {
        public PSaleCostDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.PSaleCostDetailService.ajax") { }
    }
}
