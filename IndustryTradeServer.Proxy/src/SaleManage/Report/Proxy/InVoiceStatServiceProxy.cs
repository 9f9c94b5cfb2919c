/*
 * Client-side proxy for a report service: it targets one .ajax endpoint and adds a parameterless
 * GetLimit call whose boolean answer reaches the caller only through the callback.
 */
using CommonServer.Report.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SaleManage.Report.Proxy
{
	public class InVoiceStatServiceProxy : BaseReportServiceProxy
	{
		public InVoiceStatServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.InVoiceStatService.ajax")
		{
		}

		public void GetLimit(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("GetLimit", new HashObject(), onSuccess, null);
		}
	}
}
