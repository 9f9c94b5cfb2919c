/*
 * Points the inherited detail report proxy at the ReAccount query service path, with no added
 * calls.
 */
namespace IndustryTradeServer.CAManage.Report.Proxy
{
    using CommonServer.Report.Proxy;

    public class ReAccountQueryServiceProxy : DetailReportParentServiceProxy
    {
        public ReAccountQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Report.ReAccountQueryService.ajax")
        {
        }
    }
}
