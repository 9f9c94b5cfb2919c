/*
 * Binds the shared detail-report base proxy to the StockCommissionDetailService path and adds no
 * operations of its own.
 */
namespace IndustryTradeServer.SaleManage.Report.Commission.Proxy
{
	using Carpa.Collections;
	using Carpa.Net;

	public class StockCommissionDetailServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
	{
		public StockCommissionDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.Commission.StockCommissionDetailService.ajax")
		{
		}
	}
}
