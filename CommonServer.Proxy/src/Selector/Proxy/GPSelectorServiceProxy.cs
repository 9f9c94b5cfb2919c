/*
 * Selector proxy that passes its GP service URL to BaseSelectorServiceProxy and adds nothing else.
 */
namespace CommonServer.Selector.Proxy
{
	using CommonServer.Selector;
	
	
	public class GPSelectorServiceProxy : BaseSelectorServiceProxy
	{
        public GPSelectorServiceProxy() : base("CommonServer/CommonServer.Selector.GPSelectorService.ajax")
		{
		}
	}
}
