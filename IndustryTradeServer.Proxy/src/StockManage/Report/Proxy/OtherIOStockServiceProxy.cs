/*
 * Points the gather-report base proxy at the OtherIOStockService path and adds no members of its
 * own.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
	using Carpa.Collections;
	using Carpa.Net;

	public class OtherIOStockServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy
	{
		public OtherIOStockServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.OtherIOStockService.ajax")
		{
		}
	}
}
