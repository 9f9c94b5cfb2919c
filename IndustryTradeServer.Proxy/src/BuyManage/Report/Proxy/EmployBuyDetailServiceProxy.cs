/*
 * Extends the inherited buy-detail proxy with two callback-only calls that each send one
 * IHashObject and receive an IHashObject.
 */
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.BuyManage.Report.Proxy {
	/// <summary>
	/// 职员采购明细服务端代理类
	/// </summary>
	public class EmployBuyDetailServiceProxy : BuyDetailBaseServiceProxy {
		/// <summary>
		/// 职员采购明细
		/// </summary>
		public EmployBuyDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.EmployBuyDetailService.ajax") {}
		/// <summary>
		/// 异步请求GetDetailByStock
		/// </summary>
		/// <param name='obj'>实例化参数</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetDetailByStock(IHashObject obj, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			// The caller's IHashObject is nested as the single value under "obj" inside a new
			// HashObject, so the server receives it as one argument.
			base.Invoke<IHashObject>("GetDetailByStock", new HashObject(new string[]{"obj"}, new object[]{obj}), onSuccess, null);
		}
		/// <summary>
		/// 异步请求GetDetailByStockOther
		/// </summary>
		/// <param name='obj'>实例化参数</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetDetailByStockOther(IHashObject obj, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			// Identical packing to GetDetailByStock; only the remote method name differs.
			base.Invoke<IHashObject>("GetDetailByStockOther", new HashObject(new string[]{"obj"}, new object[]{obj}), onSuccess, null);
		}
	}
}
