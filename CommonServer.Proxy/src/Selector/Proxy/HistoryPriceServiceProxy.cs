/*
 * Binds PageServiceProxy to the HistoryPriceService path and adds no methods.
 */
namespace CommonServer.Selector.Proxy {
	using Carpa.Net;
	public class HistoryPriceServiceProxy : PageServiceProxy {
		public HistoryPriceServiceProxy() : base("CommonServer/CommonServer.Selector.HistoryPriceService.ajax") {
		}
	}
}
