/*
 * Proxy for the account-selection service, with one parameterless operation, GetAtypeClass. That
 * operation exists only in callback form: it sends an empty HashObject and delivers the resulting
 * list through onSuccess.
 */
using Carpa.Net;
using System.Collections;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
	/// <summary>
	/// SelectAtypeAccountServiceProxy。<br/>
	/// </summary>
	public class SelectAtypeAccountServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// SelectAtypeAccountServiceProxy 的构造器。
		/// </summary>
		public SelectAtypeAccountServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.SelectAtypeAccountService.ajax")
		{
		}

		#region GetAtypeClass

		/// <summary>
		/// GetAtypeClass。
		/// </summary>
		public void GetAtypeClass(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// There is no direct-return overload, so callers get this list only through onSuccess.
			this.Invoke("GetAtypeClass", new HashObject(), onSuccess, null);
		}

		#endregion GetAtypeClass

	} // class SelectAtypeAccountServiceProxy
} // namespace IndustryTradeServer.FAManage.Report.Proxy
