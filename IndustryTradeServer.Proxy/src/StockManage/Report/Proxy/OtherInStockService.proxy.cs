/*
 * Client proxy that only binds the gather-report base proxy to the other in-stock service address.
 */
using System.Windows;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy{
	public class OtherInStockServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy{
	
		public OtherInStockServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.OtherInStockService.ajax"){
			
		}
	}
	
	
}
