using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.PAManage.Report.Proxy {
	/// <summary>
	/// 折旧计提服务端代理类
	/// </summary>
	public class FixedAssetPrepareDevalueHistroyServiceProxy : IndustryTradeServer.PAManage.BusinessManage.Proxy.FixedAssetBaseServiceProxy {
		/// <summary>
		/// 折旧计提
		/// </summary>
		public FixedAssetPrepareDevalueHistroyServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.PAManage.Report.FixedAssetPrepareDevalueHistroyService.ajax") {}
		/// <summary>
		/// 异步请求DeletePrepareDevalueHistroy
		/// </summary>
		/// <param name='code'>编号</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void DeletePrepareDevalueHistroy(int code, WebServiceSucceedEventHandler onSuccess) {
			// Deletes the depreciation record by its code; the null failure handler leaves errors
			// to whatever default the base proxy applies.
			base.Invoke("DeletePrepareDevalueHistroy", new HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求DeletePrepareDevalueHistroy
		/// </summary>
		/// <param name='code'>编号</param>
		public void DeletePrepareDevalueHistroy(int code) {
			base.Invoke("DeletePrepareDevalueHistroy", new HashObject(new string[]{"code"}, new object[]{code}));
		}
		/// <summary>
		/// 异步请求GetFixDetail
		/// </summary>
		/// <param name='code'>固定资产编号</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetFixDetail(int code, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			base.Invoke<IHashObject>("GetFixDetail", new HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求GetFixDetail
		/// </summary>
		/// <param name='code'>固定资产编号</param>
		public IHashObject GetFixDetail(int code) {
			return base.Invoke<IHashObject>("GetFixDetail", new HashObject(new string[]{"code"}, new object[]{code}));
		}
		/// <summary>
		/// 异步请求UpdateFixAssetYZJLYZJE
		/// </summary>
		/// <param name='id'>固定资产编号</param>
		/// <param name='fMRate'>月折旧率</param>
		/// <param name='fMDep'>月折旧额</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void UpdateFixAssetYZJLYZJE(int id, double fMRate, double fMDep, WebServiceSucceedEventHandler onSuccess) {
			// fMRate and fMDep are sent as given; the server has no way to know whether the amount
			// was derived from the rate, so the caller must keep the two consistent.
			base.Invoke("UpdateFixAssetYZJLYZJE", new HashObject(new string[]{"id","fMRate","fMDep"}, new object[]{id, fMRate, fMDep}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求UpdateFixAssetYZJLYZJE
		/// </summary>
		/// <param name='id'>固定资产编号</param>
		/// <param name='fMRate'>月折旧率</param>
		/// <param name='fMDep'>月折旧额</param>
		public void UpdateFixAssetYZJLYZJE(int id, double fMRate, double fMDep) {
			// Blocks until the server has stored both values; nothing is returned to confirm the
			// update.
			base.Invoke("UpdateFixAssetYZJLYZJE", new HashObject(new string[]{"id","fMRate","fMDep"}, new object[]{id, fMRate, fMDep}));
		}
	}
}
