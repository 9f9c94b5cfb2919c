namespace IndustryTradeServer.PAManage.Report.Proxy
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using Carpa;
	using Carpa.Net;
	using Carpa.Collections;
	using BusinessManage.Proxy;

	/// <summary>
	/// Proxy for the fixed-asset impairment service, built on FixedAssetBaseServiceProxy. Each
	/// method is offered with a success callback and as a direct call, and both forms must send the
	/// same name and keys.
	/// </summary>
	public class FixedAssetPrepareDevalueServiceProxy : FixedAssetBaseServiceProxy
	{
		/// <summary>
		/// The service path in this constructor routes every call in this class; changing it
		/// retargets all of them.
		/// </summary>
		public FixedAssetPrepareDevalueServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.PAManage.Report.FixedAssetPrepareDevalueService.ajax") {
		}

		/// <summary>
		/// Invoke method CanDec
		/// </summary>
		/// <param name="id">If can't find value,the default is 'null'.</param>
		/// <returns>CanDec</returns>
		public void CanDec(System.Int32 id, WebServiceSucceedEventHandler<bool> onSuccess) {
			// Sends the Int32 id under "id"; a bool comes back through the callback.
			Invoke<bool>("CanDec", new HashObject(new string[]{"id"},new object[]{id}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method CanDec
		/// </summary>
		/// <param name="id">If can't find value,the default is 'null'.</param>
		/// <returns>CanDec</returns>
		public System.Boolean CanDec(System.Int32 id) {
			return Invoke<bool>("CanDec", new HashObject(new string[]{"id"},new object[]{id}));
		}

		/// <summary>
		/// Invoke method isNoDecForDevalue
		/// </summary>
		/// <param name="id">If can't find value,the default is 'null'.</param>
		/// <returns>isNoDecForDevalue</returns>
		public void isNoDecForDevalue(System.Int32 id, WebServiceSucceedEventHandler<bool> onSuccess) {
			// The server method name starts with a lowercase letter, and the string must match it
			// exactly as written.
			Invoke<bool>("isNoDecForDevalue", new HashObject(new string[]{"id"},new object[]{id}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method isNoDecForDevalue
		/// </summary>
		/// <param name="id">If can't find value,the default is 'null'.</param>
		/// <returns>isNoDecForDevalue</returns>
		public System.Boolean isNoDecForDevalue(System.Int32 id) {
			return Invoke<bool>("isNoDecForDevalue", new HashObject(new string[]{"id"},new object[]{id}));
		}

		/// <summary>
		/// Invoke method GetSubjectA
		/// </summary>
		/// <returns>GetSubjectA</returns>
		public void GetSubjectA(WebServiceSucceedEventHandler<string> onSuccess) {
			// Takes no arguments, so an empty HashObject is sent. The result is a string.
			Invoke<string>("GetSubjectA", new HashObject(), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method GetSubjectA
		/// </summary>
		/// <returns>GetSubjectA</returns>
		public System.String GetSubjectA() {
			return Invoke<string>("GetSubjectA", new HashObject());
		}

		/// <summary>
		/// Invoke method isdel
		/// </summary>
		/// <param name="id">If can't find value,the default is 'null'.</param>
		/// <returns>isdel</returns>
		public void isdel(System.Int32 id, WebServiceSucceedEventHandler<bool> onSuccess) {
			// Another lowercase server method name; keep the string identical in both overloads.
			Invoke<bool>("isdel", new HashObject(new string[]{"id"},new object[]{id}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method isdel
		/// </summary>
		/// <param name="id">If can't find value,the default is 'null'.</param>
		/// <returns>isdel</returns>
		public System.Boolean isdel(System.Int32 id) {
			return Invoke<bool>("isdel", new HashObject(new string[]{"id"},new object[]{id}));
		}

		/// <summary>
		/// Invoke method haveChange
		/// </summary>
		/// <param name="szType">If can't find value,the default is 'null'.</param>
		/// <param name="code">If can't find value,the default is 'null'.</param>
		/// <returns>haveChange</returns>
		public void haveChange(System.String szType,System.Int32 code, WebServiceSucceedEventHandler onSuccess) {
			// Non-generic Invoke, so no result value reaches the callback. The values are sent in
			// this order: szType as a string, then code as Int32.
			Invoke("haveChange", new HashObject(new string[]{"szType","code"},new object[]{szType,code}), onSuccess, null);
		}
		
		/// <summary>
		/// Invoke method haveChange
		/// </summary>
		/// <param name="szType">If can't find value,the default is 'null'.</param>
		/// <param name="code">If can't find value,the default is 'null'.</param>
		/// <returns>haveChange</returns>
		public void haveChange(System.String szType,System.Int32 code) {
			// Direct form; it returns nothing to the caller.
			Invoke("haveChange", new HashObject(new string[]{"szType","code"},new object[]{szType,code}));
		}
	}
}
