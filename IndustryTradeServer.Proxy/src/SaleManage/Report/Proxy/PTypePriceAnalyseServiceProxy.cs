/*
 * Binds a client proxy to the PTypePriceAnalyseService endpoint. It adds no members, so every call
 * it offers is inherited from BaseReportServiceProxy.
 */
using CommonServer.Report.Proxy;
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.SaleManage.Report.Proxy
{
    public class PTypePriceAnalyseServiceProxy : BaseReportServiceProxy
    {
        public PTypePriceAnalyseServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.PTypePriceAnalyseService.ajax")
        {
            
        }
    }
}
