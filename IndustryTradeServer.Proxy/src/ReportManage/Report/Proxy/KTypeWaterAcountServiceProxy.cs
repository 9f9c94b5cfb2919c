/*
 * Proxy that only points the inherited WaterAcountBaseServiceProxy calls at the KTypeWaterAcount
 * service address and adds no methods.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    public class KTypeWaterAcountServiceProxy : WaterAcountBaseServiceProxy
    {
        public KTypeWaterAcountServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.KTypeWaterAcountService.ajax") { }
    }
}
