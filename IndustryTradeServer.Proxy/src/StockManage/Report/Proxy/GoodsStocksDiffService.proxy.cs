/*
 * Client proxy that only binds the gather-report base proxy to the goods stocks diff service
 * address.
 */
using System.Windows;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy{
	public class GoodsStocksDiffServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy{
	
		public GoodsStocksDiffServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.GoodsStocksDiffService.ajax"){
			
		}
	}
	
	
}
