/*
 * Binds DetailReportParentServiceProxy to the estimated-price detail report path and adds no
 * members of its own.
 */
namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    using CommonServer.Report.Proxy;

    public class PTypeEstimatePriceDetailServiceProxy : DetailReportParentServiceProxy
    {
        public PTypeEstimatePriceDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.PTypeEstimatePriceDetailService.ajax")
        {
        }
    }
}
