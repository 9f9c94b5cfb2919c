


/*
 * Binds the per-customer account analysis proxy to its .ajax path, inheriting every operation from
 * AtypeAnalysisParentServiceProxy.
 */
namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy
{
    /// <summary>
    /// 按往来单位分析的ServiceProxy
    /// </summary>
    public class AtypeCustomerAnalysisServiceProxy : AtypeAnalysisParentServiceProxy
    {
        public AtypeCustomerAnalysisServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeCustomerAnalysisService.ajax")
        {
        }
    }
}
