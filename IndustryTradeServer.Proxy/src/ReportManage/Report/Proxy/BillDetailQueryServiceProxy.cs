/*
 * Points the inherited base proxy at the BillDetailQueryService path and adds no members of its
 * own.
 */
namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    public class BillDetailQueryServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
        public BillDetailQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.BillDetailQueryService.ajax")
        {
        }
    }
}
