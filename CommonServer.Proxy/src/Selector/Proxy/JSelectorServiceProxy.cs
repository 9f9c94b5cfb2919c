/*
 * Binds BaseSelectorServiceProxy to one fixed service path and adds no methods, so its calls all
 * come from the base classes.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Selector.Proxy
{
    public class JSelectorServiceProxy: BaseSelectorServiceProxy
    {
        public JSelectorServiceProxy()
            : base("CommonServer/CommonServer.Selector.JSelectorService.ajax")
        {
        }


    }
}
