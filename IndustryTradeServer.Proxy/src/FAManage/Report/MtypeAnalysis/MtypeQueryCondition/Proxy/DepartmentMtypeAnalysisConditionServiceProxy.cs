/*
 * Concrete condition proxy fixed to one ajax service path. It inherits the tree and account-book
 * calls from MtypeAnalysisConditionParentServiceProxy and adds CheckAtypeAssistant.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy
{
	/// <summary>
	/// DepartmentMtypeAnalysisConditionService Service Proxy.
	/// </summary>
	public class DepartmentMtypeAnalysisConditionServiceProxy : MtypeAnalysisConditionParentServiceProxy
	{
		public DepartmentMtypeAnalysisConditionServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.DepartmentMtypeAnalysisConditionService.ajax") {}
		
			/// <summary>
			/// Declared in this subclass rather than the parent;
			/// MtypeCustomerAnalysisConditionServiceProxy repeats the same pair against its own
			/// path.
			/// </summary>
			public void CheckAtypeAssistant(string atypeId, WebServiceSucceedEventHandler<bool> onSuccess) {
			base.Invoke<bool>("CheckAtypeAssistant", new HashObject(new string [] { "atypeId" }, new object [] { atypeId }), onSuccess, null);
		}

		public bool CheckAtypeAssistant(string atypeId) {
            return base.Invoke<bool>("CheckAtypeAssistant", new HashObject(new string [] { "atypeId" }, new object [] { atypeId }));
		}
	}
}
