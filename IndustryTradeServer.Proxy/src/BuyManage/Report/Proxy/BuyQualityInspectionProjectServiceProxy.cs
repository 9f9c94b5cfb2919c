/*
 * Points the inherited detail-report proxy at the quality inspection project service path and adds
 * no calls of its own.
 */
namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    using CommonServer.Report.Proxy;

    public class BuyQualityInspectionProjectServiceProxy : DetailReportParentServiceProxy
    {
        public BuyQualityInspectionProjectServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyQualityInspectionProjectService.ajax")
        {
        }
    }
}
