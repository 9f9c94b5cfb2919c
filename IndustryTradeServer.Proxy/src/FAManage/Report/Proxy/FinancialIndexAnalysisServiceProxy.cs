/*
 * Binds a proxy to the remote FinancialIndexAnalysisService path through FAManageServiceProxy and
 * declares no methods of its own.
 */
namespace IndustryTradeServer.FAManage.Report.Proxy
{
    using IndustryTradeServer.FAManage.Common.Proxy;
    using Carpa.Collections;
    using Carpa.Net;
    
    public class FinancialIndexAnalysisServiceProxy : FAManageServiceProxy
    {
        public FinancialIndexAnalysisServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.FinancialIndexAnalysisService.ajax")
        {
        }
    }
}
