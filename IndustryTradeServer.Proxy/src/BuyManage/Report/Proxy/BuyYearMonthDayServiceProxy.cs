/*
 * Proxy for a remote year/month/day buy report service that adds two callback-only calls,
 * GetMaxYear and GetMinYear. Both send an empty HashObject and receive the year as a string rather
 * than a number.
 */
#pragma warning disable 1591

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	using Carpa.Net;
	using Carpa.Collections;
	using CommonServer.Report.Proxy;
	
	public partial class BuyYearMonthDayServiceProxy : DetailReportParentServiceProxy
	{
		public BuyYearMonthDayServiceProxy() :
				base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyYearMonthDayService.ajax")
		{
		}

		public void GetMaxYear(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetMaxYear", new HashObject(), onSuccess, null);
		}

		public void GetMinYear(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetMinYear", new HashObject(), onSuccess, null);
		}

	}

}

#pragma warning restore 1591
