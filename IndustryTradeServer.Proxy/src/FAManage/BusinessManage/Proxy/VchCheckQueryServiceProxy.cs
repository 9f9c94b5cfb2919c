/*
 * Client proxy for the voucher-check query service; it only sets the path and declares no calls,
 * so any it offers come from PageServiceProxy.
 */
using System.Windows;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
	public class VchCheckQueryServiceProxy : PageServiceProxy
	{
		public VchCheckQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.VchCheckQueryService.ajax") {
		}
	}
}
