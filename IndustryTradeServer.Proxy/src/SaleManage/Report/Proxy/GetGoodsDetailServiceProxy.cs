/*
 * Report proxy with no calls of its own; it only binds the inherited
 * DetailReportParentServiceProxy behaviour to the GetGoodsDetailService path.
 */
using Carpa.Net;
using CommonServer.Report.Proxy;
using Carpa.Collections;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class GetGoodsDetailServiceProxy : DetailReportParentServiceProxy
    {
        public GetGoodsDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.GetGoodsDetailService.ajax") { }
    }
}
