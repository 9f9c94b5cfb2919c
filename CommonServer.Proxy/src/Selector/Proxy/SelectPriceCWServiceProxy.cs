/*
 * Binds PageServiceProxy to the SelectPriceCWService path and adds no methods.
 */
namespace CommonServer.Selector.Proxy {
	using Carpa.Net;
	public class SelectPriceCWServiceProxy : PageServiceProxy {
		public SelectPriceCWServiceProxy() : base("CommonServer/CommonServer.Selector.SelectPriceCWService.ajax") {
		}
	}
}
