/*
 * Proxy for a serial-number detail report that adds no calls; DetailReportParentServiceProxy
 * supplies everything, pointed at this endpoint.
 */
using CommonServer.Report.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	public class SerialNumDetailServiceProxy : DetailReportParentServiceProxy
	{
		public SerialNumDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.SerialNumDetailService.ajax")
		{
		}
	}
}
