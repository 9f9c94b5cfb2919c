// ------------------------------------------------------------------
//
// 类名：AtypeItemAnalysisConditionServiceProxy
//
// 说明：
//	科目余额表—数据查询选择面板服务
//
// ------------------------------------------------------------------
namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    
    /// <summary>
    /// 科目余额表—数据查询选择面板服务
    /// @design-module-keywords
    ///	@{
    ///		@keyword Rpt6CustomerAccounting
    ///		@keyword Atype
    ///		@keywords[interface] IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeItemAnalysisConditionService
    ///	@}
    /// </summary>
    public class AtypeItemAnalysisConditionServiceProxy : AtypeAnalysisConditionParentServiceProxy
    {
        /// <summary>
        /// Adds no methods. It supplies only the AtypeItemAnalysisConditionService path, and the
        /// GetMtype and rights calls come from AtypeAnalysisConditionParentServiceProxy, whose
        /// protected constructor needs a path from a subclass such as this one.
        /// </summary>
        public AtypeItemAnalysisConditionServiceProxy() : 
                base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeItemAnalysisConditionService.ajax")
        {
        }
    }
}
