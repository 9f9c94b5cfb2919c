/*
 * Binds an FAManageServiceProxy subclass to the UnCheckOutService path and exposes UnCheckOut in
 * callback and blocking forms. Both send an empty HashObject and expect an int.
 */
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Common.Proxy;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{

	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class UnCheckOutServiceProxy : FAManageServiceProxy
	{
		public UnCheckOutServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.UnCheckOutService.ajax")
		{
		}
		
		#region UnCheckOut
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void UnCheckOut( WebServiceSucceedEventHandler<int> onSuccess ) 
		{
			// The call takes no inputs, but an empty HashObject is still built on each call
			// instead of passing null.
			this.Invoke<int>("UnCheckOut", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public int UnCheckOut() 
		{
			return this.Invoke<int>("UnCheckOut", new HashObject());
		}

		#endregion
	}
}
