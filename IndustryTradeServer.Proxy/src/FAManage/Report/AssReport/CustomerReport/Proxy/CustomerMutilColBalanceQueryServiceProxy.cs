/*
 * Proxy class that adds nothing of its own. It only passes its service path to
 * AssReportQueryParentServiceProxy, so every call it offers comes from that base.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy
{
    public class CustomerMutilColBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
    {
        public CustomerMutilColBalanceQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.CustomerMutilColBalanceQueryService.ajax")
        { }
    }
}
