/*
 * Binds a DetailReportParentServiceProxy to the PurchasePriceAnalyseService endpoint and adds no
 * methods of its own.
 */
using CommonServer.Report.Proxy;
namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	public class PurchasePriceAnalyseServiceProxy : DetailReportParentServiceProxy
	{
		public PurchasePriceAnalyseServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.PurchasePriceAnalyseService.ajax")
		{
		}
	}
}
