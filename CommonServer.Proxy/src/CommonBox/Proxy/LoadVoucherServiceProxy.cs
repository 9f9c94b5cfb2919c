/*
 * A client proxy for four remote voucher read operations. Each call packs its arguments into a
 * HashObject under fixed keys and calls Invoke with the operation name. InitData, GetFullName and
 * GetManager each have a callback overload and a returning one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.CommonBox.Proxy {
	public class LoadVoucherServiceProxy : PageServiceProxy {
		public LoadVoucherServiceProxy ()
			: base("CommonServer/CommonServer.CommonBox.LoadVoucherService.ajax")
		{
		}
		
		/// <summary>
		/// GetData exists only in callback form, so a caller needs to supply onSuccess to receive
		/// the IList result.
		/// </summary>
		public void GetData(Int32 vchcode, WebServiceSucceedEventHandler<IList> onSuccess) {
			this.Invoke("GetData", new HashObject(
				"vchcode", vchcode
			), onSuccess);
		}
		
		public void InitData(Int32 vchcode, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			this.Invoke("InitData", new HashObject(
				"vchcode", vchcode
			), onSuccess);
		}
		
		public IHashObject InitData(Int32 vchcode) {
			return this.Invoke<IHashObject>("InitData", new HashObject(
				"vchcode", vchcode
			));
		}
		
		/// <summary>
		/// Both keys, "typeid" and "tableName", are sent as given, and the proxy does not check
		/// either string first.
		/// </summary>
		public void GetFullName(String typeid, String tableName, WebServiceSucceedEventHandler<String> onSuccess) {
			this.Invoke("GetFullName", new HashObject(
				"typeid", typeid,
				"tableName", tableName
			), onSuccess);
		}
		
		public String GetFullName(String typeid, String tableName) {
			return this.Invoke<String>("GetFullName", new HashObject(
				"typeid", typeid,
				"tableName", tableName
			));
		}
		
		/// <summary>
		/// No arguments are sent, only the operation name with an empty HashObject.
		/// </summary>
		public void GetManager(WebServiceSucceedEventHandler<String> onSuccess) {
			this.Invoke("GetManager", new HashObject(
			), onSuccess);
		}
		
		public String GetManager() {
			return this.Invoke<String>("GetManager", new HashObject(
			));
		}
	}
}
