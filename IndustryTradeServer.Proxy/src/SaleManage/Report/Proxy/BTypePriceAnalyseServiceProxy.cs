/*
 * Points the inherited base report proxy at the BTypePriceAnalyseService path and declares no
 * members of its own.
 */
namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class BTypePriceAnalyseServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy
    {
        public BTypePriceAnalyseServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.BTypePriceAnalyseService.ajax")
        {
        }
    }
}
