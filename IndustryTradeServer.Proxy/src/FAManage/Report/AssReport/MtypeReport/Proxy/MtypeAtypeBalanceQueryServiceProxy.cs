/*
 * Adds no members of its own; the constructor only points the inherited query calls of
 * AssReportQueryParentServiceProxy at the MtypeAtypeBalanceQueryService ajax endpoint.
 */
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
    public class MtypeAtypeBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
    {
        public MtypeAtypeBalanceQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeAtypeBalanceQueryService.ajax")
        { }
    }
}
