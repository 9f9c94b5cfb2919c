/*
 * Points the inherited AssReport query proxy at the AtypeMtypeBalance query service path; it adds
 * no calls of its own.
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
    using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

    public class AtypeMtypeBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
    {
        public AtypeMtypeBalanceQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.AtypeMtypeBalanceQueryService.ajax")
        {
        }
    }
}
