/*
 * Declares two proxies that only pass their own service paths to DetailReportParentServiceProxy.
 * Neither adds a call in this part, so their report requests go through what that base class
 * provides.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    public partial class InvoicePtypeServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
        public InvoicePtypeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.InvoicePtypeService.ajax")
        {
        }

    }

    public partial class BuyAndSaleDetailServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
        public BuyAndSaleDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.BuyAndSaleDetailService.ajax")
        {
        }

    }
}
