/*
 * Binds the inherited DetailReportParentServiceProxy behaviour to the remote buy-execute-course
 * report service path and adds no calls of its own.
 */
#pragma warning disable 1591

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
	using Carpa.Net;
	using Carpa.Collections;
	using CommonServer.Report.Proxy;
	
	public partial class BuyExecuteCourseServiceProxy : DetailReportParentServiceProxy
	{
		public BuyExecuteCourseServiceProxy() :
				base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyExecuteCourseService.ajax")
		{
		}

	}

}

#pragma warning restore 1591
