/*
 * Proxy for the financial index query service, exposing two parameterless operations. Each
 * operation has a callback overload and a direct-return overload, and both overloads pass an empty
 * HashObject to the inherited Invoke.
 */
using Carpa.Net;
using System.Collections;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
	/// <summary>
	/// FinancialIndexAnalysisQueryServiceProxy。<br/>
	/// </summary>
	public class FinancialIndexAnalysisQueryServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// FinancialIndexAnalysisQueryServiceProxy 的构造器。
		/// </summary>
		public FinancialIndexAnalysisQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.FinancialIndexAnalysisQueryService.ajax")
		{
		}

		#region GetPeriodData

		/// <summary>
		/// GetPeriodData。
		/// </summary>
		public void GetPeriodData(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// The operation takes no arguments, yet an empty HashObject is still passed as the
			// argument set.
			this.Invoke("GetPeriodData", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// GetPeriodData。
		/// </summary>
		public IList GetPeriodData()
		{
			// Direct form of the same operation: the list the service sends back is returned as it
			// is.
			return this.Invoke<IList>("GetPeriodData", new HashObject());
		}

		#endregion GetPeriodData

		#region GetYearData

		/// <summary>
		/// GetYearData。
		/// </summary>
		public void GetYearData(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// The year list is delivered only through onSuccess, because this overload returns
			// nothing.
			this.Invoke("GetYearData", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// GetYearData。
		/// </summary>
		public IList GetYearData()
		{
			// The result is returned directly, so a caller must wait for the service reply.
			return this.Invoke<IList>("GetYearData", new HashObject());
		}

		#endregion GetYearData

	} // class FinancialIndexAnalysisQueryServiceProxy
} // namespace IndustryTradeServer.FAManage.Report.Proxy
