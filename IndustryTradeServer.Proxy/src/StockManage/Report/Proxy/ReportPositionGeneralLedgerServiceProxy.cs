/*
 * Report proxy with no calls of its own; it only binds the inherited
 * GatherReportParentServiceProxy behaviour to the ReportPositionGeneralLedgerService path, reusing
 * all base calls.
 */
using Carpa.Net;
using CommonServer.Report.Proxy;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class ReportPositionGeneralLedgerServiceProxy : GatherReportParentServiceProxy
    {
        public ReportPositionGeneralLedgerServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.ReportPositionGeneralLedgerService.ajax") { }
    }
}
