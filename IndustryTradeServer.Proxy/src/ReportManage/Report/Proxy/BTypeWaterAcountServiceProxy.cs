/*
 * Proxy that only points the inherited WaterAcountBaseServiceProxy calls at the BTypeWaterAcount
 * service address and adds no methods.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    public class BTypeWaterAcountServiceProxy : WaterAcountBaseServiceProxy
    {
        public BTypeWaterAcountServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.BTypeWaterAcountService.ajax") { }
    }
}
