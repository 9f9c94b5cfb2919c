/*
 * Client-side proxy for the remote SetATypeService endpoint named in the constructor: three
 * no-argument queries return an IList to a callback, and SaveAtype sends a list, all through the
 * inherited Invoke with no local state.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy {
	/// <summary>
	/// 职员可维护客户服务端代理类
	/// </summary>
	public class SetATypeServiceProxy : PageServiceProxy {
		/// <summary>
		/// 职员可维护客户
		/// </summary>
		public SetATypeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.SetATypeService.ajax") {}
		/// <summary>
		/// 异步请求GetNotSelectAtypeList
		/// </summary>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetNotSelectAtypeList(WebServiceSucceedEventHandler<IList> onSuccess) {
			// An empty HashObject is sent because the remote call takes no arguments; the result
			// arrives only through onSuccess.
			base.Invoke<IList>("GetNotSelectAtypeList", new HashObject(), onSuccess, null);
		}
		/// <summary>
		/// 异步请求GetCurrAtypeType
		/// </summary>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetCurrAtypeType(WebServiceSucceedEventHandler<IList> onSuccess) {
			base.Invoke<IList>("GetCurrAtypeType", new HashObject(), onSuccess, null);
		}
		/// <summary>
		/// 异步请求GetUseSelectAtypeList
		/// </summary>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetUseSelectAtypeList(WebServiceSucceedEventHandler<IList> onSuccess) {
			base.Invoke<IList>("GetUseSelectAtypeList", new HashObject(), onSuccess, null);
		}
		/// <summary>
		/// 异步请求SaveAtype
		/// </summary>
		/// <param name='atypeList'>进销存客户自动分类集合</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void SaveAtype(IList atypeList, WebServiceSucceedEventHandler onSuccess) {
			// The list is sent under the key "atypeList"; the key and value arrays pair by
			// position, so they must stay in step if a parameter is added.
			base.Invoke("SaveAtype", new HashObject(new string[]{"atypeList"}, new object[]{atypeList}), onSuccess, null);
		}
	}
}
