/*
 * Proxy for the GJSelectorService address; it adds no members and relies entirely on
 * BaseBillSelectorServiceProxy.
 */
namespace CommonServer.Selector.Proxy
{
        using Carpa.Collections;
        using Carpa.Net;

    public class GJSelectorServiceProxy : CommonServer.Bills.BillByVchTypeSelecor.Proxy.BaseBillSelectorServiceProxy
    {
    
              public GJSelectorServiceProxy()
        	: base("CommonServer/CommonServer.Selector.GJSelectorService.ajax")
        {
        }

    }
}
