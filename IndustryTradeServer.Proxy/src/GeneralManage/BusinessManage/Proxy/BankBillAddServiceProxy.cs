/*
 * Binds a PageServiceProxy subclass to the BankBillAddService path with two calls. AddBill is
 * callback-only, sends a caller-built IHashObject and expects an int. BTypeNotExistsOrClass sends
 * one typeId and expects a bool, in callback and blocking forms. Each call packs its arguments
 * into a HashObject keyed by the parameter names and hands it to the inherited Invoke.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class BankBillAddServiceProxy : PageServiceProxy 
	{
		public BankBillAddServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.BankBillAddService.ajax")
		{
		}
		
		#region AddBill
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void AddBill( IHashObject param, WebServiceSucceedEventHandler<int> onSuccess ) 
		{
			string service = "AddBill";
			string[] paramNames = new string[] { "param" };
			object[] paramValues = new object[] { param };
			// AddBill has no blocking overload, so its int result only comes back through
			// onSuccess.
			this.Invoke<int>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		#endregion

		#region BTypeNotExistsOrClass
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void BTypeNotExistsOrClass( string typeId, WebServiceSucceedEventHandler<bool> onSuccess ) 
		{
			string service = "BTypeNotExistsOrClass";
			string[] paramNames = new string[] { "typeId" };
			object[] paramValues = new object[] { typeId };
			this.Invoke<bool>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public bool BTypeNotExistsOrClass( string typeId ) 
		{
			string service = "BTypeNotExistsOrClass";
			string[] paramNames = new string[] { "typeId" };
			object[] paramValues = new object[] { typeId };
			return this.Invoke<bool>(service, new HashObject(paramNames, paramValues));
		}

		#endregion
	}
}
