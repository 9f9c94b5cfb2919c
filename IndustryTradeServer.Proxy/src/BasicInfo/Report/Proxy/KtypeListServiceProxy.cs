/*
 * Binds a BaseListServiceProxy subclass to the KtypeListService path and declares nothing else, so
 * every usable method is inherited.
 */
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;
using IndustryTradeServer.BasicInfo.Report.Proxy;

namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class KtypeListServiceProxy : BaseListServiceProxy
	{
		public KtypeListServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.KtypeListService.ajax")
		{
		}
	}
}
