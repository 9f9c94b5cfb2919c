/*
 * Supplies only the endpoint path to AtypeAnalysisConditionParentServiceProxy, so all calls made
 * through this type reach the customer analysis condition service.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy
{
    public class AtypeCustomerAnalysisConditionServiceProxy : AtypeAnalysisConditionParentServiceProxy
    {
        public AtypeCustomerAnalysisConditionServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeCustomerAnalysisConditionService.ajax")
        { }
    }
}
