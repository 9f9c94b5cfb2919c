/*
 * Binds an AssReportQueryParentServiceProxy to the EmployeeAtypeBalanceQueryService endpoint and
 * adds no methods of its own.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy
{
	public class EmployeeAtypeBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
	{
		public EmployeeAtypeBalanceQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.EmployeeAtypeBalanceQueryService.ajax")
		{
		}
	}
}
