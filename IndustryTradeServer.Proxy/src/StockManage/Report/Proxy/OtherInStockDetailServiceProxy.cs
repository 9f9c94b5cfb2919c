/*
 * Binds DetailReportParentServiceProxy to the other in-stock detail service path. It adds no
 * members, so requests go through inherited report operations.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;
    using CommonServer.Report.Proxy;

    public class OtherInStockDetailServiceProxy : DetailReportParentServiceProxy 
    {
        public OtherInStockDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.OtherInStockDetailService.ajax")
        {
        }
    }
}
