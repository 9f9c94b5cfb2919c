/*
 * Supplies only a service path to AtypeAnalysisParentServiceProxy through its constructor; this
 * part declares no calls of its own.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy
{
    public partial class AtypeItemAnalysisServiceProxy : AtypeAnalysisParentServiceProxy
    {
        public AtypeItemAnalysisServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeItemAnalysisService.ajax")
        {
        }

    }
}
