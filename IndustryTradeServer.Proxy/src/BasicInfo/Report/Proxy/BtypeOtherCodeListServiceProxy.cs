using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.BasicInfo.Report.Proxy {
	/// <summary>
	/// 往来单位扩展服务端代理类
	/// </summary>
	public class BtypeOtherCodeListServiceProxy : PageServiceProxy {
		/// <summary>
		/// 往来单位扩展
		/// </summary>
		public BtypeOtherCodeListServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.BtypeOtherCodeListService.ajax") {}
		/// <summary>
		/// 异步请求IsDBToPager
		/// </summary>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void IsDBToPager(WebServiceSucceedEventHandler<bool> onSuccess) {
			// Returns whether the server pages the list at database level, so a caller can choose
			// how to load the data.
			base.Invoke<bool>("IsDBToPager", new HashObject(), onSuccess, null);
		}
		/// <summary>
		/// 同步请求IsDBToPager
		/// </summary>
		public bool IsDBToPager() {
			return base.Invoke<bool>("IsDBToPager", new HashObject());
		}
		/// <summary>
		/// 异步请求LoadTreeData
		/// </summary>
		/// <param name='szFilter'>szFilter</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void LoadTreeData(string szFilter, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			// szFilter is passed as raw text to the server; the proxy does no escaping.
			base.Invoke<IHashObject>("LoadTreeData", new HashObject(new string[]{"szFilter"}, new object[]{szFilter}), onSuccess, null);
		}
		/// <summary>
		/// 异步请求DeleteInfo
		/// </summary>
		/// <param name='rec'>要删除的rec</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void DeleteInfo(int rec, WebServiceSucceedEventHandler onSuccess) {
			// rec identifies the single record to remove; the success handler carries no result.
			base.Invoke("DeleteInfo", new HashObject(new string[]{"rec"}, new object[]{rec}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求DeleteInfo
		/// </summary>
		/// <param name='rec'>要删除的rec</param>
		public void DeleteInfo(int rec) {
			base.Invoke("DeleteInfo", new HashObject(new string[]{"rec"}, new object[]{rec}));
		}
	}
}
