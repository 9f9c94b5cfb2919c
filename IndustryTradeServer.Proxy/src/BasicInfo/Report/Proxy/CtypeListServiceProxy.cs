/*
 * Proxy for the remote CtypeListService that extends the inherited list proxy with three calls,
 * each packing its arguments into a HashObject for Invoke; the name lookup comes in callback and
 * blocking forms.
 */
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.BasicInfo.Report.Proxy {
	/// <summary>
	/// 往来单位服务端代理类
	/// </summary>
	public class CtypeListServiceProxy : CommonServer.Report.Proxy.BaseListServiceProxy {
		/// <summary>
		/// 往来单位
		/// </summary>
		public CtypeListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.CtypeListService.ajax") {}
		/// <summary>
		/// 异步请求GetBtypeList
		/// </summary>
		/// <param name='btypeid'>bTypeId</param>
		/// <param name='isclient'>是否是客户(1:客户,0供应商)</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetBtypeList(string btypeid, int isclient, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			// isclient is sent as a plain int, 1 for client and 0 for supplier per its doc, with
			// no check here.
			base.Invoke<IHashObject>("GetBtypeList", new HashObject(new string[]{"btypeid","isclient"}, new object[]{btypeid, isclient}), onSuccess, null);
		}
		/// <summary>
		/// 异步请求GetBtypeOtherCodeFullName
		/// </summary>
		/// <param name='btypeid'>往来单位编号</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetBtypeOtherCodeFullName(string btypeid, WebServiceSucceedEventHandler<string> onSuccess) {
			base.Invoke<string>("GetBtypeOtherCodeFullName", new HashObject(new string[]{"btypeid"}, new object[]{btypeid}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求GetBtypeOtherCodeFullName
		/// </summary>
		/// <param name='btypeid'>往来单位编号</param>
		public string GetBtypeOtherCodeFullName(string btypeid) {
			// Blocking twin of the method above: same name and argument, but the string is
			// returned directly rather than delivered to a callback.
			return base.Invoke<string>("GetBtypeOtherCodeFullName", new HashObject(new string[]{"btypeid"}, new object[]{btypeid}));
		}
		/// <summary>
		/// 异步请求DeleteBtypeOtherCode
		/// </summary>
		/// <param name='ptypeid'>往来单位编号</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void DeleteBtypeOtherCode(string ptypeid, WebServiceSucceedEventHandler onSuccess) {
			// The value is sent under the key "ptypeid", whatever the C# parameter is called.
			base.Invoke("DeleteBtypeOtherCode", new HashObject(new string[]{"ptypeid"}, new object[]{ptypeid}), onSuccess, null);
		}
	}
}
