/*
 * Client proxy that only binds the detail-report base proxy, not the gather one, to the fact
 * position free stock service address.
 */
using System.Windows;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy{
	public class GoodsStocksFactPositionFreeServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy{
	
		public GoodsStocksFactPositionFreeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.GoodsStocksFactPositionFreeService.ajax"){
			
		}
	}
	
	
}
