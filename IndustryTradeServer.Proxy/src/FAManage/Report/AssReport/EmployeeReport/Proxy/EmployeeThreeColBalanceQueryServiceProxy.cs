/*
 * Binds the per-employee balance query proxy to its .ajax path. Every query operation comes from
 * AssReportQueryParentServiceProxy unchanged.
 */
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy
{
    /// <summary>
    /// 作用：按员工多栏账服务的 Proxy
    /// </summary>
    public class EmployeeThreeColBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
    {
        public EmployeeThreeColBalanceQueryServiceProxy()
             : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.EmployeeThreeColBalanceQueryService.ajax")
        {
        }
    }
}
