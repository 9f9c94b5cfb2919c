/*
 * Selector proxy that gives BaseSelectorServiceProxy its Custom1 service URL and adds no members.
 */
namespace CommonServer.Selector.Proxy
{
	using CommonServer.Selector;
	
	
	public class Custom1SelectorServiceProxy : BaseSelectorServiceProxy
	{
        public Custom1SelectorServiceProxy() : base("CommonServer/CommonServer.Selector.Custom1SelectorService.ajax")
		{
		}
	}
}
