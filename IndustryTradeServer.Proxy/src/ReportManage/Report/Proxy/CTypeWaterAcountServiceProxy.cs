/*
 * Binds WaterAcountBaseServiceProxy to one service path. There are no extra members, so the
 * inherited operations do all the work.
 */
namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;

    public class CTypeWaterAcountServiceProxy : WaterAcountBaseServiceProxy
    {
        public CTypeWaterAcountServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.CTypeWaterAcountService.ajax")
        {
        }
    }
}
