/*
 * Binds a client proxy to the CustomQtyDetailService endpoint. It adds no members, so every call
 * it offers is inherited from DetailReportParentServiceProxy.
 */
using CommonServer.Report.Proxy;
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.StockManage.Report.Proxy
{
    public class CustomQtyDetailServiceProxy : DetailReportParentServiceProxy
    {
        public CustomQtyDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.CustomQtyDetailService.ajax")
        {
            
        }
    }
}
