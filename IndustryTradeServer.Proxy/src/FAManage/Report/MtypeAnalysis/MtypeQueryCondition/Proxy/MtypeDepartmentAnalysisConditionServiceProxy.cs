/*
 * Adds one check to the Mtype analysis condition proxy: CheckAtypeAssistant sends an atypeId under
 * the key "atypeId" to the department analysis condition service and gets a bool. One overload
 * reports it through onSuccess, passing null as the last Invoke argument; the other returns it.
 */
namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;

    public class MtypeDepartmentAnalysisConditionServiceProxy : MtypeAnalysisConditionParentServiceProxy
    {
        public MtypeDepartmentAnalysisConditionServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.MtypeDepartmentAnalysisConditionService.ajax")
        {
        }

        public void CheckAtypeAssistant(string atypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckAtypeAssistant", new HashObject(new string[] { "atypeId" }, new object[] { atypeId }), onSuccess, null);
        }

        public bool CheckAtypeAssistant(string atypeId)
        {
            return base.Invoke<bool>("CheckAtypeAssistant", new HashObject(new string[] { "atypeId" }, new object[] { atypeId }));
        }
    }
}
