/*
 * Proxy that turns a year-month period into a remote PeriodToDates request, offered as a callback
 * form and a blocking form that returns the IHashObject.
 */
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy {
	/// <summary>
	/// 月份选择服务端代理类
	/// </summary>
	public class CashierQueryServiceProxy : PageServiceProxy {
		/// <summary>
		/// 月份选择
		/// </summary>
		public CashierQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.CashierQueryService.ajax") {}
		/// <summary>
		/// 异步请求PeriodToDates
		/// </summary>
		/// <param name='period'>年月：如200701</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void PeriodToDates(int period, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			// period is placed in the request exactly as passed, e.g. 200701; nothing here parses
			// or range-checks it.
			base.Invoke<IHashObject>("PeriodToDates", new HashObject(new string[]{"period"}, new object[]{period}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求PeriodToDates
		/// </summary>
		/// <param name='period'>年月：如200701</param>
		public IHashObject PeriodToDates(int period) {
			// Returns the reply directly instead of through a callback.
			return base.Invoke<IHashObject>("PeriodToDates", new HashObject(new string[]{"period"}, new object[]{period}));
		}
	}
}
