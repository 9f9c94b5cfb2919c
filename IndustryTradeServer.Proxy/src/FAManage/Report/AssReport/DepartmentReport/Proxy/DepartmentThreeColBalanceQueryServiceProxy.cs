/*
 * Binds an assist-report query proxy to the DepartmentThreeColBalanceQueryService endpoint; it
 * declares no calls of its own.
 */
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy
{
	/// <summary>
	/// 部门-科目三栏余额表
	/// </summary>
	public class DepartmentThreeColBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
	{
        public DepartmentThreeColBalanceQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.DepartmentThreeColBalanceQueryService.ajax") { }

	}
}
