/*
 * Same shape as DepartmentMtypeAnalysisConditionServiceProxy but bound to a different ajax path,
 * so identical calls reach a different remote service.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy
{
	/// <summary>
	/// MtypeCustomerAnalysisConditionService Service Proxy.
	/// </summary>
	public class MtypeCustomerAnalysisConditionServiceProxy : MtypeAnalysisConditionParentServiceProxy
	{
		public MtypeCustomerAnalysisConditionServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.MtypeCustomerAnalysisConditionService.ajax") {}
		
			/// <summary>
			/// Sends atypeId under the key "atypeId" and hands the bool result to onSuccess; the
			/// overload below returns it directly instead.
			/// </summary>
			public void CheckAtypeAssistant(string atypeId, WebServiceSucceedEventHandler<bool> onSuccess) {
			base.Invoke<bool>("CheckAtypeAssistant", new HashObject(new string [] { "atypeId" }, new object [] { atypeId }), onSuccess, null);
		}

		public bool CheckAtypeAssistant(string atypeId) {
            return base.Invoke<bool>("CheckAtypeAssistant", new HashObject(new string [] { "atypeId" }, new object [] { atypeId }));
		}
	}
}
