/*
 * Binds the inherited calls of AssReportQueryParentServiceProxy to the department multi-column
 * balance query endpoint. It adds no methods, so every call it offers comes from the base class.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy
{
    public class DepartmentMutilColBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
    {
        public DepartmentMutilColBalanceQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.DepartmentMutilColBalanceQueryService.ajax")
        { }
    }
}
