/*
 * Client proxy for the RtypeListService ajax endpoint; it only supplies the service path, so every
 * call it offers comes from BaseListServiceProxy.
 */
using System.Windows;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
	public class RtypeListServiceProxy : BaseListServiceProxy
	{
		public RtypeListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.RtypeListService.ajax") {
		}
	}
}
