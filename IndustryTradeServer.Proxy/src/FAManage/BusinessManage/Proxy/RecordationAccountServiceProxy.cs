/*
 * Points a RecordationParentServiceProxy subclass at the RecordationAccountService path and adds
 * SaveAccount, which wraps the caller's saveParams under one key and invokes "SaveAccount".
 */
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{

	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class RecordationAccountServiceProxy : RecordationParentServiceProxy
	{
		public RecordationAccountServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.RecordationAccountService.ajax")
		{
		}
		
		#region SaveAccount
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void SaveAccount( IHashObject saveParams, WebServiceSucceedEventHandler<IHashObject> onSuccess ) 
		{
			string service = "SaveAccount";
			string[] paramNames = new string[] { "saveParams" };
			object[] paramValues = new object[] { saveParams };
			// Only this callback form exists, so the IHashObject result reaches the caller solely
			// through onSuccess; null fills Invoke's last argument.
			this.Invoke<IHashObject>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		#endregion
	}
}
