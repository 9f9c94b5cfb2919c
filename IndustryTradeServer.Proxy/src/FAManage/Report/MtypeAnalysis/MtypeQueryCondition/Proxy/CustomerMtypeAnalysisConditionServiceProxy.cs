/*
 * Client stub for a customer Mtype analysis condition service. Next to what
 * MtypeAnalysisConditionParentServiceProxy supplies, it adds one operation, in callback and direct
 * forms, that sends atypeId and yields a bool.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy {
    public class CustomerMtypeAnalysisConditionServiceProxy : MtypeAnalysisConditionParentServiceProxy {

        public CustomerMtypeAnalysisConditionServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.CustomerMtypeAnalysisConditionService.ajax") { }

        /// <summary>
        /// The operation string here is "CheckAtypeAssistant", not the "CheckAtypeAsstacnt" of the
        /// balance query proxy. The two strings differ, so they name different remote operations.
        /// </summary>
        public void CheckAtypeAssistant(string atypeId, WebServiceSucceedEventHandler<bool> onSuccess) {
            Invoke<bool>("CheckAtypeAssistant", new HashObject(Carpa.Common.StringUtils.Split("atypeId"), atypeId), onSuccess);
        }

        public bool CheckAtypeAssistant(string atypeId) {
            return Invoke<bool>("CheckAtypeAssistant", new HashObject(Carpa.Common.StringUtils.Split("atypeId"), atypeId));
        }
    }
}
