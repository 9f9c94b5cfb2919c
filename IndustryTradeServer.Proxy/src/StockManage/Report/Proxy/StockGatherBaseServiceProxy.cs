/*
 * Abstract base for stock gather report proxies; it forwards the service path a subclass supplies
 * to GatherReportParentServiceProxy.
 */
using System.Windows;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	public abstract class StockGatherBaseServiceProxy : GatherReportParentServiceProxy
	{
		protected StockGatherBaseServiceProxy( string servicePath ) : base( servicePath ) {
		}
	}
}
