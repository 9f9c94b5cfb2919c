/*
 * Proxy for the remote SetDeskTopService: one call saves a list of module settings, another
 * fetches a function list for a string key, both reporting only through callbacks.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.WorkTable.BusinessManage.Proxy {
	/// <summary>
	/// 工作台模块服务端代理类
	/// </summary>
	public class SetDeskTopServiceProxy : PageServiceProxy {
		/// <summary>
		/// 工作台模块
		/// </summary>
		public SetDeskTopServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.SetDeskTopService.ajax") {}
		/// <summary>
		/// 异步请求SaveDeskModule
		/// </summary>
		/// <param name='param'>模块参数</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void SaveDeskModule(IList param, WebServiceSucceedEventHandler onSuccess) {
			// The whole list is sent as one value under "param"; onSuccess takes no result.
			base.Invoke("SaveDeskModule", new HashObject(new string[]{"param"}, new object[]{param}), onSuccess, null);
		}
		/// <summary>
		/// 异步请求GetFunctionList
		/// </summary>
		/// <param name='szLimitClass'>功能点编号</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetFunctionList(string szLimitClass, WebServiceSucceedEventHandler<IList> onSuccess) {
			// szLimitClass is sent as the only argument; the reply arrives as an IList.
			base.Invoke<IList>("GetFunctionList", new HashObject(new string[]{"szLimitClass"}, new object[]{szLimitClass}), onSuccess, null);
		}
	}
}
