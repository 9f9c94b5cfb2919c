/*
 * Report proxy with no calls of its own; it only binds the inherited BaseReportServiceProxy
 * behaviour to the VchPriceQueryService path.
 */
using Carpa.Net;
using CommonServer.Report.Proxy;
using Carpa.Collections;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class VchPriceQueryServiceProxy : BaseReportServiceProxy
    {
        public VchPriceQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.VchPriceQueryService.ajax") { }
    }
}
