/*
 * Points the inherited condition-service calls at the employee analysis condition endpoint and
 * adds CheckAtypeAssistant. That call sends a single atypeId to the server and yields a bool,
 * either through a callback or as a return value.
 */
using IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy
{
    public class EmployeeMtypeAnalysisConditionServiceProxy : MtypeAnalysisConditionParentServiceProxy
    {
        public EmployeeMtypeAnalysisConditionServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.EmployeeMtypeAnalysisConditionService.ajax")
        { }

        public void CheckAtypeAssistant ( string atypeId, WebServiceSucceedEventHandler<bool> onSuccess )
        {
           this.Invoke("CheckAtypeAssistant", new HashObject(new string[]{"atypeId"}, atypeId), onSuccess );
        }

        /// <summary>
        /// Blocking form: the server's bool is the return value.
        /// </summary>
        public bool CheckAtypeAssistant ( string atypeId )
        {
           return this.Invoke<bool>("CheckAtypeAssistant", new HashObject(new string[]{"atypeId"}, atypeId) );
        }
    }
}
