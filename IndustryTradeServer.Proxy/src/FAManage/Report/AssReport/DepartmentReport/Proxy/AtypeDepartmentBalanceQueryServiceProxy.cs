/*
 * Passes its service path to AssReportQueryParentServiceProxy through the constructor and declares
 * no calls of its own in this part.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy
{
    public partial class AtypeDepartmentBalanceQueryServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportQueryParentServiceProxy
    {
        public AtypeDepartmentBalanceQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.AtypeDepartmentBalanceQueryService.ajax")
        {
        }

    }
}
