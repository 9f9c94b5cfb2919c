namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using Carpa;
	using Carpa.Net;
	using Carpa.Collections;

	/// <summary>
	/// Proxy for the receivable/payable saving settings service. Only CheckRPIniOver has both a
	/// callback and a direct form. The other methods exist here only with a callback.
	/// </summary>
	public class SavingSetServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// The path passed to the base class routes every call in this class to the saving-set
		/// service.
		/// </summary>
		public SavingSetServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.SavingSetService.ajax") {
		}

		/// <summary>
		/// Invoke method CheckRPIniOver
		/// </summary>
		/// <returns>CheckRPIniOver</returns>
		public void CheckRPIniOver(WebServiceSucceedEventHandler<bool> onSuccess) {
			// No arguments are sent; a bool comes back through the callback.
			Invoke<bool>("CheckRPIniOver", new HashObject(), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method CheckRPIniOver
		/// </summary>
		/// <returns>CheckRPIniOver</returns>
		public System.Boolean CheckRPIniOver() {
			return Invoke<bool>("CheckRPIniOver", new HashObject());
		}

		/// <summary>
		/// Invoke method GetAllObject
		/// </summary>
		/// <param name="aTypeId">If can't find value,the default is 'null'.</param>
		/// <returns>GetAllObject</returns>
		public void GetAllObject(System.String aTypeId, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
			// Callback only, with no direct overload. Sends "aTypeId" and receives an IHashObject
			// of named fields.
			Invoke<Carpa.Collections.IHashObject>("GetAllObject", new HashObject(new string[]{"aTypeId"},new object[]{aTypeId}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method CheckIsBankClass
		/// </summary>
		/// <param name="aTypeId">If can't find value,the default is 'null'.</param>
		/// <param name="proId">If can't find value,the default is 'null'.</param>
		/// <returns>CheckIsBankClass</returns>
		public void CheckIsBankClass(System.String aTypeId,System.Int32 proId, WebServiceSucceedEventHandler<int> onSuccess) {
			// Sends a string account id and an Int32 under "aTypeId" and "proId". The result is an
			// int rather than a bool.
			Invoke<int>("CheckIsBankClass", new HashObject(new string[]{"aTypeId","proId"},new object[]{aTypeId,proId}), onSuccess, null);
		}

		/// <summary>
		/// Invoke method SaveRPSaving
		/// </summary>
		/// <param name="param">If can't find value,the default is 'null'.</param>
		/// <returns>SaveRPSaving</returns>
		public void SaveRPSaving(Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler onSuccess) {
			// The settings IHashObject is wrapped as one value under the key "param", not spread
			// into separate keys. Uses the non-generic Invoke, so the callback receives no result
			// value.
			Invoke("SaveRPSaving", new HashObject(new string[]{"param"},new object[]{param}), onSuccess, null);
		}
	}
}
