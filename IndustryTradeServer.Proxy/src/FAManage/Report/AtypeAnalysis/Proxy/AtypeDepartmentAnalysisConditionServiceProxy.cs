/*
 * Binds AtypeAnalysisConditionParentServiceProxy to the department analysis condition service
 * path; every operation comes from that base.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis.Proxy {
    public class AtypeDepartmentAnalysisConditionServiceProxy : AtypeAnalysisConditionParentServiceProxy {

        public AtypeDepartmentAnalysisConditionServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeAnalysis.AtypeDepartmentAnalysisConditionService.ajax") { }

    }
}
