/*
 * Binds an MtypeAnalysisReportParentServiceProxy subclass to the MtypeEmployeeAnalysisService path
 * and adds a callback-only GetMtypeAnalysisData. That method sends queryParams under its own name
 * and expects an IList.
 */
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy;
using System.Collections;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy
{

	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class MtypeEmployeeAnalysisServiceProxy : MtypeAnalysisReportParentServiceProxy
	{
		public MtypeEmployeeAnalysisServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeEmployeeAnalysisService.ajax")
		{
		}
		
		#region GetMtypeAnalysisData
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetMtypeAnalysisData( IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess ) 
		{
			string service = "GetMtypeAnalysisData";
			string[] paramNames = new string[] { "queryParams" };
			object[] paramValues = new object[] { queryParams };
			// There is no blocking overload here; because this method returns void, callers get
			// the IList only inside onSuccess.
			this.Invoke<IList>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		#endregion
	}
}
