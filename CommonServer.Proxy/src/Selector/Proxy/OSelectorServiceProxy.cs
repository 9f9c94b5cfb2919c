/*
 * Binds the selector base proxy to this selector's service path and adds no operations of its own.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Selector.Proxy
{
	public class OSelectorServiceProxy : BaseSelectorServiceProxy
	{
		public OSelectorServiceProxy() : base("CommonServer/CommonServer.Selector.OSelectorService.ajax") { }
	}
}
