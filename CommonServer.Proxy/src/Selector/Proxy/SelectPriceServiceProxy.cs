/*
 * Binds the page proxy base to the price-selection service path and declares no operations.
 */
using Carpa.Net;

namespace CommonServer.Selector.Proxy
{
    public class SelectPriceServiceProxy : PageServiceProxy
    {
        public SelectPriceServiceProxy() : base("CommonServer/CommonServer.Selector.SelectPriceService.ajax") { }

    }
}
