/*
 * Binds BaseSelectorServiceProxy to the BillSelectorService endpoint without adding calls.
 */
namespace CommonServer.Selector.Proxy
{
    
    using Carpa.Net;
    public class BillSelectorServiceProxy : BaseSelectorServiceProxy
    {
        public BillSelectorServiceProxy() : base("CommonServer/CommonServer.Selector.BillSelectorService.ajax"){}
    }
}
