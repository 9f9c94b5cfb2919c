using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.SystemInfo.Proxy {
	/// <summary>
	/// 意见反馈设置服务端代理类
	/// </summary>
	public class FeedbackSettingServiceProxy : PageServiceProxy {
		/// <summary>
		/// 意见反馈设置
		/// </summary>
		public FeedbackSettingServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SystemInfo.FeedbackSettingService.ajax") {}
		/// <summary>
		/// 异步请求SaveSetting
		/// </summary>
		/// <param name='username'>用户名</param>
		/// <param name='password'>密码</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void SaveSetting(string username, string password, WebServiceSucceedEventHandler onSuccess) {
			// The username and password go in plain form in the request table; the proxy adds no
			// encoding of its own.
			base.Invoke("SaveSetting", new HashObject(new string[]{"username","password"}, new object[]{username, password}), onSuccess, null);
		}
		/// <summary>
		/// 异步请求DeleteSetting
		/// </summary>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void DeleteSetting(WebServiceSucceedEventHandler onSuccess) {
			base.Invoke("DeleteSetting", new HashObject(), onSuccess, null);
		}
		/// <summary>
		/// 异步请求GetFeedbackCountParams
		/// </summary>
		/// <param name='username'>用户名</param>
		/// <param name='password'>密码</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetFeedbackCountParams(string username, string password, WebServiceSucceedEventHandler<string> onSuccess) {
			// Sends the same two credentials as SaveSetting and gets back the parameters as a
			// single string.
			base.Invoke<string>("GetFeedbackCountParams", new HashObject(new string[]{"username","password"}, new object[]{username, password}), onSuccess, null);
		}
	}
}
