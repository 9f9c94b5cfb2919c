/*
 * Binds BaseSelectorServiceProxy to the Custom2SelectorService path and adds no methods.
 */
namespace CommonServer.Selector.Proxy {
	using Carpa.Net;
	public class Custom2SelectorServiceProxy : BaseSelectorServiceProxy {
		public Custom2SelectorServiceProxy() : base("CommonServer/CommonServer.Selector.Custom2SelectorService.ajax") {
		}
	}
}
