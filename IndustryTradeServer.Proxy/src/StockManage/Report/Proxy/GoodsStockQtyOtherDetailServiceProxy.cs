/*
 * Proxy for a stock-quantity detail report that adds no calls of its own; all its operations come
 * from DetailReportParentServiceProxy, aimed at this endpoint.
 */
using CommonServer.Report.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	public class GoodsStockQtyOtherDetailServiceProxy : DetailReportParentServiceProxy
	{
		public GoodsStockQtyOtherDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.GoodsStockQtyOtherDetailService.ajax")
		{
		}
	}
}
