/*
 * Binds a proxy to the ExchangeRateSetService path; UpdateRate nests the pram hash under the
 * single key "pram" and is typed to a bool result.
 */
namespace CommonServer.BaseTypeInfo.Proxy {
	using Carpa.Net;
	using Carpa.Collections;

	public class ExchangeRateSetServiceProxy : PageServiceProxy {
		public ExchangeRateSetServiceProxy() : base("CommonServer/CommonServer.BaseTypeInfo.ExchangeRateSetService.ajax") {
		}

		public void UpdateRate(IHashObject pram, WebServiceSucceedEventHandler<bool> onSuccess) {
			Invoke<bool>("UpdateRate", new HashObject(new string[]{"pram"}, new object[]{pram}), onSuccess);
		}
	}
}
