/*
 * Points the calls inherited from DetailReportParentServiceProxy at the ApAccountQueryPtypeService
 * path and adds no operations of its own.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.CAManage.Report.Proxy
{
    public class ApAccountQueryPtypeServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
		public ApAccountQueryPtypeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.ApAccountQueryPtypeService.ajax")
		{
		}
	}
}
