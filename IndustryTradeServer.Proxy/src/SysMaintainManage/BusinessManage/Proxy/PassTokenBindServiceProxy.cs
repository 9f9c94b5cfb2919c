/*
 * Client proxy for the pass-token bind page; it holds only the service path and declares no calls,
 * so any it offers come from PageServiceProxy.
 */
using System.Windows;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
	public class PassTokenBindServiceProxy : PageServiceProxy
	{
		public PassTokenBindServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.PassTokenBindService.ajax") {
		}
	}
}
