/*
 * Concrete proxy bound to one ajax path that adds a single currency-id lookup to the inherited
 * account-query operations.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
	/// <summary>
	/// ClassCountQueryService Service Proxy.
	/// </summary>
	public class ClassCountQueryServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.AccountQueryBaseServiceProxy
	{
		public ClassCountQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.ClassCountQueryService.ajax") {}
		
			/// <summary>
			/// The lower-case operation name "getCurrencyId" is sent as written, and CurrencyName
			/// travels under the key "CurrencyName".
			/// </summary>
			public void getCurrencyId(string CurrencyName, WebServiceSucceedEventHandler<int> onSuccess) {
			base.Invoke<int>("getCurrencyId", new HashObject(new string [] { "CurrencyName" }, new object [] { CurrencyName }), onSuccess, null);
		}

		public int getCurrencyId(string CurrencyName) {
            return base.Invoke<int>("getCurrencyId", new HashObject(new string [] { "CurrencyName" }, new object [] { CurrencyName }));
		}
	}
}
