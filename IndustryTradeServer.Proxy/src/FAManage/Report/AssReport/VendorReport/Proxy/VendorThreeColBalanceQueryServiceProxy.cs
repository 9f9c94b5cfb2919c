/*
 * Proxy class with no members of its own. It only binds its service path to
 * AssReportQueryParentServiceProxy, from which all its calls come.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy
{
    public class VendorThreeColBalanceQueryServiceProxy : AssReportQueryParentServiceProxy
    {
        public VendorThreeColBalanceQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.VendorReport.VendorThreeColBalanceQueryService.ajax")
        { }
    }
}
