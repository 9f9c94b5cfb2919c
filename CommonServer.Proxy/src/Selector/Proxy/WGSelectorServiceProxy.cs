/*
 * Binds BaseSelectorServiceProxy to the WGSelectorService path and adds no methods.
 */
namespace CommonServer.Selector.Proxy {
	using Carpa.Net;
	public class WGSelectorServiceProxy : BaseSelectorServiceProxy {
		public WGSelectorServiceProxy() : base("CommonServer/CommonServer.Selector.WGSelectorService.ajax") {
		}
	}
}
