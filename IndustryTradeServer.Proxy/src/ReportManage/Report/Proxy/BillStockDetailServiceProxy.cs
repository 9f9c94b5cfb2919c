/*
 * Points a DetailReportParentServiceProxy at the bill stock detail service path. It adds no
 * members, so every call uses inherited operations.
 */
namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;
    using CommonServer.Report.Proxy;

    public class BillStockDetailServiceProxy : DetailReportParentServiceProxy 
    {
        public BillStockDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.BillStockDetailService.ajax")
        {
        }
    }
}
