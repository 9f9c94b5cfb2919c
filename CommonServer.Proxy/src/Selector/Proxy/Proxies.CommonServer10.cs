/*
 * Binds BaseSelectorServiceProxy to the TISelectorService path without adding calls.
 */
namespace CommonServer.Selector.Proxy
{
	
	public class TISelectorServiceProxy : CommonServer.Selector.Proxy.BaseSelectorServiceProxy
	{
		
		public TISelectorServiceProxy():base("CommonServer/CommonServer.Selector.TISelectorService.ajax")
		{
		}
	}
}
