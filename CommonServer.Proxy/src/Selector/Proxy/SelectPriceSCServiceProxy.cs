/*
 * Binds BaseSelectorServiceProxy to the SelectPriceSCService path and adds no methods.
 */
namespace CommonServer.Selector.Proxy {
	using Carpa.Net;
	public class SelectPriceSCServiceProxy : BaseSelectorServiceProxy {
		public SelectPriceSCServiceProxy() : base("CommonServer/CommonServer.Selector.SelectPriceSCService.ajax") {
		}
	}
}
