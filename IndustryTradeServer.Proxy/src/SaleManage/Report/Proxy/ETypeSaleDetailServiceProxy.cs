/*
 * Reuses SaleDetailBaseServiceProxy unchanged and only supplies the ETypeSaleDetailService path to
 * its constructor.
 */
namespace IndustryTradeServer.SaleManage.Report.Proxy
{
    public class ETypeSaleDetailServiceProxy: IndustryTradeServer.SaleManage.Report.Proxy.SaleDetailBaseServiceProxy
    {
	    public ETypeSaleDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.ETypeSaleDetailService.ajax")
	    {
	    }
    }
}
