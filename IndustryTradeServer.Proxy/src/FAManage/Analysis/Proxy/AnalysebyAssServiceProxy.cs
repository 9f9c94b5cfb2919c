/*
 * Binds the analysis proxy to AnalysebyAssService.ajax; every operation comes from
 * FAManageServiceProxy.
 */
using IndustryTradeServer.FAManage.Common.Proxy;


namespace IndustryTradeServer.FAManage.Analysis.Proxy
{
    /// <summary>
    /// 经济活动表业务代理类
    /// </summary>
    public class AnalysebyAssServiceProxy : FAManageServiceProxy
    {
        public AnalysebyAssServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Analysis.AnalysebyAssService.ajax")
        {
        }
    }
}
