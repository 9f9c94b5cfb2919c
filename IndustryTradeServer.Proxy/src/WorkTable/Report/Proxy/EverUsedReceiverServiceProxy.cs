/*
 * Proxy for the remote EverUsedReceiverService on top of the inherited report proxy, fetching a
 * list with no arguments and deleting a caller-supplied list of items.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.WorkTable.Report.Proxy {
	/// <summary>
	/// 准系统信箱服务端代理类
	/// </summary>
	public class EverUsedReceiverServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy {
		/// <summary>
		/// 准系统信箱
		/// </summary>
		public EverUsedReceiverServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.Report.EverUsedReceiverService.ajax") {}
		/// <summary>
		/// 异步请求GetData
		/// </summary>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetData(WebServiceSucceedEventHandler<IList> onSuccess) {
			// Nothing is sent but the method name, since the HashObject is empty.
			base.Invoke<IList>("GetData", new HashObject(), onSuccess, null);
		}
		/// <summary>
		/// 同步请求GetData
		/// </summary>
		public IList GetData() {
			// Blocking form, returning the IList directly.
			return base.Invoke<IList>("GetData", new HashObject());
		}
		/// <summary>
		/// 异步请求DeleteItems
		/// </summary>
		/// <param name='al'>要删除的项列表</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void DeleteItems(IList al, WebServiceSucceedEventHandler<int> onSuccess) {
			// The int result is handed to onSuccess uninterpreted.
			base.Invoke<int>("DeleteItems", new HashObject(new string[]{"al"}, new object[]{al}), onSuccess, null);
		}
	}
}
