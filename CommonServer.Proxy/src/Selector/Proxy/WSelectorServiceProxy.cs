/*
 * Binds BaseSelectorServiceProxy to the WSelectorService path and adds no methods.
 */
namespace CommonServer.Selector.Proxy {
	using Carpa.Net;
	public class WSelectorServiceProxy : BaseSelectorServiceProxy {
		public WSelectorServiceProxy() : base("CommonServer/CommonServer.Selector.WSelectorService.ajax") {
		}
	}
}
