using System.Collections;
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.WorkTable.BusinessManage.Memorandum.Proxy {
	/// <summary>
	/// 手机备忘服务端代理类
	/// </summary>
	public class ScheduleInfoServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy {
		/// <summary>
		/// 手机备忘
		/// </summary>
		public ScheduleInfoServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Memorandum.ScheduleInfoService.ajax") {}
		/// <summary>
		/// 异步请求GetDataSource
		/// </summary>
		/// <param name='para'>查询参数</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetDataSource(IHashObject para, WebServiceSucceedEventHandler<IList> onSuccess) {
			// The query conditions travel as one nested table under the key "para".
			base.Invoke<IList>("GetDataSource", new HashObject(new string[]{"para"}, new object[]{para}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求GetDataSource
		/// </summary>
		/// <param name='para'>查询参数</param>
		public IList GetDataSource(IHashObject para) {
			return base.Invoke<IList>("GetDataSource", new HashObject(new string[]{"para"}, new object[]{para}));
		}
		/// <summary>
		/// 异步请求DeleteScheduleItem
		/// </summary>
		/// <param name='code'>代办事项单据编号</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void DeleteScheduleItem(int code, WebServiceSucceedEventHandler onSuccess) {
			// code is the number of the to-do bill; the item is removed by that number alone.
			base.Invoke("DeleteScheduleItem", new HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}
		/// <summary>
		/// 异步请求SetDone
		/// </summary>
		/// <param name='code'>代办事项编号</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void SetDone(int code, WebServiceSucceedEventHandler onSuccess) {
			// Marks the item with this code as done; nothing is returned to show whether it
			// changed.
			base.Invoke("SetDone", new HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}
		/// <summary>
		/// 异步请求GetFullName
		/// </summary>
		/// <param name='Eid'>职员Id</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetFullName(string Eid, WebServiceSucceedEventHandler<string> onSuccess) {
			// The key "Eid" keeps its capital E because the server matches parameter names
			// exactly.
			base.Invoke<string>("GetFullName", new HashObject(new string[]{"Eid"}, new object[]{Eid}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求GetFullName
		/// </summary>
		/// <param name='Eid'>职员Id</param>
		public string GetFullName(string Eid) {
			return base.Invoke<string>("GetFullName", new HashObject(new string[]{"Eid"}, new object[]{Eid}));
		}
	}
}
