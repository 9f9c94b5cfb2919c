/*
 * Client proxy bound to the ShowPtypeImageService ajax endpoint; it declares no calls of its own,
 * so any it offers come from PageServiceProxy.
 */
using System.Windows;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
	public class ShowPtypeImageServiceProxy : PageServiceProxy
	{
		public ShowPtypeImageServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.ShowPtypeImageService.ajax") {
		}
	}
}
