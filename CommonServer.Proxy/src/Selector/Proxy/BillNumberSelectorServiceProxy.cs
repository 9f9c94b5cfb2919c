/*
 * Calls the remote service at "CommonServer/CommonServer.Selector.BillNumberSelectorService.ajax"
 * through the PageServiceProxy base, with each method sending a HashObject of named arguments to
 * Invoke. The bill type list is fetched only through a callback, and names can be fetched either
 * way.
 */
namespace CommonServer.Selector.Proxy {
	using System;
	using System.Collections;
	using Carpa.Collections;
	using Carpa.Net;
	
	/// <summary>
	/// 单据编码参照
	/// </summary>
	public class BillNumberSelectorServiceProxy : PageServiceProxy {
	
		/// <summary>
		/// 构造函数
		/// </summary>
		public BillNumberSelectorServiceProxy() : base("CommonServer/CommonServer.Selector.BillNumberSelectorService.ajax") { }
	
		/// <summary>
		/// 获取单据类型
		/// </summary>
		public void GetVchtype(WebServiceSucceedEventHandler<IList> onSuccess) {
			// An empty HashObject is passed because this call sends no arguments.
			this.Invoke<IList>("GetVchtype", new HashObject(), onSuccess, null);
		}
	
		/// <summary>
		/// 根据单据类型获得单据名称
		/// </summary>
		public void GetVchtypeName(System.Int32 vchtype, WebServiceSucceedEventHandler<System.String> onSuccess) {
			this.Invoke<System.String>("GetVchtypeName", new HashObject(new string[]{"vchtype"}, new object[]{vchtype}), onSuccess, null);
		}
	
		/// <summary>
		/// 根据单据类型获得单据名称
		/// </summary>
		public System.String GetVchtypeName(System.Int32 vchtype) {
			// The vchtype integer goes under the key "vchtype", and the name comes back as the
			// return value of Invoke.
			return this.Invoke<System.String>("GetVchtypeName", new HashObject(new string[]{"vchtype"}, new object[]{vchtype}));
		}
	}
}
