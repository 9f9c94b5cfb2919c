/*
 * Binds a DetailReportParentServiceProxy to the BuyQualityInspectionDetailService endpoint and
 * adds no methods of its own.
 */
using CommonServer.Report.Proxy;
namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	public class BuyQualityInspectionDetailServiceProxy : DetailReportParentServiceProxy
	{
		public BuyQualityInspectionDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyQualityInspectionDetailService.ajax")
		{
		}
	}
}
