/*
 * Wraps calls to the service at the .ajax path given to the base constructor, adding one
 * operation, CheckAtypeAssistant. Both overloads build the same one-entry HashObject keyed
 * "atypeId"; one hands the Boolean result to a callback, the other returns it from Invoke.
 */
namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy
{
	using System;
	using Carpa.Collections;
	using Carpa.Net;

	public class VendorMtypeAnalysisConditionServiceProxy : MtypeAnalysisConditionParentServiceProxy
	{
		public VendorMtypeAnalysisConditionServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.VendorMtypeAnalysisConditionService.ajax")
		{
		}
		/// <summary>
		/// CheckAtypeAssistant
		/// </summary>
		/// <param name="atypeId">科目编码</param>
		public void CheckAtypeAssistant(global::System.String atypeId, WebServiceSucceedEventHandler<global::System.Boolean> onSuccess)
		{
			// Passes null as the fourth argument, so only the success handler is supplied.
			this.Invoke<global::System.Boolean>(
				"CheckAtypeAssistant",
				new HashObject(new String[] {"atypeId"}, new Object[] {atypeId}),
				onSuccess,
				null);
		}
		/// <summary>
		/// CheckAtypeAssistant
		/// </summary>
		/// <param name="atypeId">科目编码</param>
		public global::System.Boolean CheckAtypeAssistant(global::System.String atypeId)
		{
			return this.Invoke<global::System.Boolean>(
				"CheckAtypeAssistant",
				new HashObject(new String[] {"atypeId"}, new Object[] {atypeId}));
		}
	}
}
