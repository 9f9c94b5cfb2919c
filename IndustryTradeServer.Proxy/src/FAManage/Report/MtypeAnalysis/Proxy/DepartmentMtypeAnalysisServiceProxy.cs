/*
 * Client-side proxy for the department analysis service at the path handed to the base
 * constructor. Each method packs its arguments into a HashObject keyed by name and passes that,
 * with an operation name, to the inherited Invoke. GetDepartment has both a callback form and a
 * direct-return form, while GetMtypeAnalysisData has only the callback form.
 */
using Carpa.Net;
using System.Collections;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy
{
	/// <summary>
	/// DepartmentMtypeAnalysisServiceProxy。<br/>
	/// </summary>
	public class DepartmentMtypeAnalysisServiceProxy : MtypeAnalysisReportParentServiceProxy
	{
		/// <summary>
		/// DepartmentMtypeAnalysisServiceProxy 的构造器。
		/// </summary>
		public DepartmentMtypeAnalysisServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.DepartmentMtypeAnalysisService.ajax")
		{
		}

		#region GetDepartment

		/// <summary>
		/// GetDepartment。
		/// </summary>
		/// <param name="level">"notes"。</param>
		public void GetDepartment(int level, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// This overload returns void, so the department list reaches the caller only through
			// onSuccess.
			this.Invoke("GetDepartment", new HashObject(new string[]{"level"}, level), onSuccess, null);
		}

		/// <summary>
		/// GetDepartment。
		/// </summary>
		/// <param name="level">"notes"。</param>
		public IList GetDepartment(int level)
		{
			// Uses the same operation name and key as the callback form, but the list is the
			// return value, so the call has to finish before this method returns.
			return this.Invoke<IList>("GetDepartment", new HashObject(new string[]{"level"}, level));
		}

		#endregion GetDepartment

		#region GetMtypeAnalysisData

		/// <summary>
		/// GetMtypeAnalysisData。
		/// </summary>
		/// <param name="queryParams">"notes"。</param>
		public void GetMtypeAnalysisData(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// Only a callback form exists for this operation, and queryParams is sent whole under
			// the single key "queryParams", so every filter must already be inside that object.
			this.Invoke("GetMtypeAnalysisData", new HashObject(new string[]{"queryParams"}, queryParams), onSuccess, null);
		}

		#endregion GetMtypeAnalysisData

	} // class DepartmentMtypeAnalysisServiceProxy
} // namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy
