/*
 * Binds PageServiceProxy to the ShowMessageBoxService path and adds no methods.
 */
namespace CommonServer.CommonBox.Proxy {
	using Carpa.Net;
	public class ShowMessageBoxServiceProxy : PageServiceProxy {
		public ShowMessageBoxServiceProxy() : base("CommonServer/CommonServer.CommonBox.ShowMessageBoxService.ajax") {
		}
	}
}
