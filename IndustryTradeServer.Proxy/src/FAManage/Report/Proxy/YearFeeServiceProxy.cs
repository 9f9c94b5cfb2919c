/*
 * Binds an FAManageServiceProxy subclass to the YearFeeService path and offers GetGridData as
 * callback and blocking overloads. Each overload sends atypeId and queryParams together and
 * expects an IList.
 */
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Common.Proxy;
using IndustryTradeServer.FAManage.Report.Proxy;
using System.Collections;

namespace IndustryTradeServer.FAManage.Report.Proxy
{

	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class YearFeeServiceProxy : FAManageServiceProxy
	{
		public YearFeeServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.YearFeeService.ajax")
		{
		}
		
		#region GetGridData
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetGridData( string atypeId, IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess ) 
		{
			string service = "GetGridData";
			// Names and values are listed in the same order: index 0 holds "atypeId" and atypeId,
			// index 1 holds "queryParams" and queryParams. Keep the two arrays in step when adding
			// or reordering a parameter, here and in the blocking overload.
			string[] paramNames = new string[] { "atypeId", "queryParams" };
			object[] paramValues = new object[] { atypeId, queryParams };
			this.Invoke<IList>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public IList GetGridData( string atypeId, IHashObject queryParams ) 
		{
			string service = "GetGridData";
			string[] paramNames = new string[] { "atypeId", "queryParams" };
			object[] paramValues = new object[] { atypeId, queryParams };
			return this.Invoke<IList>(service, new HashObject(paramNames, paramValues));
		}

		#endregion
	}
}
