/*
 * Points the calls inherited from GatherReportParentServiceProxy at the PayAccYearAnalysisService
 * path and adds no operations of its own.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.CAManage.Report.Proxy
{
    public class PayAccYearAnalysisServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy
    {
		public PayAccYearAnalysisServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.PayAccYearAnalysisService.ajax")
		{
		}
	}
}
