/*
 * Binds an AssReportQueryParentServiceProxy subclass to the DepartmentAtypeBalanceQueryService
 * path; the constructor is its only member, so every usable method is inherited.
 */
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy
{

	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class DepartmentAtypeBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
	{
		public DepartmentAtypeBalanceQueryServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.DepartmentAtypeBalanceQueryService.ajax")
		{
		}
	}
}
