/*
 * Proxy for a remote gather report service that adds one parameterless bool query, GetLimit, in
 * callback and returning forms. Both forms send an empty HashObject.
 */
#pragma warning disable 1591

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	using Carpa.Net;
	using Carpa.Collections;
	using CommonServer.Report.Proxy;
	
	public partial class StockOpenMentPostServiceProxy : GatherReportParentServiceProxy
	{
		public StockOpenMentPostServiceProxy() :
				base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.StockOpenMentPostService.ajax")
		{
		}

		public void GetLimit(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("GetLimit", new HashObject(), onSuccess, null);
		}

		public bool GetLimit()
		{
			return this.Invoke<bool>("GetLimit", new HashObject());
		}

	}

}

#pragma warning restore 1591
