/*
 * Binds BaseSelectorServiceProxy to the ESelectorService endpoint and adds nothing else.
 */
namespace CommonServer.Selector.Proxy
{
    
    using Carpa.Net;
    public class ESelectorServiceProxy : BaseSelectorServiceProxy
    {
        public ESelectorServiceProxy() : base("CommonServer/CommonServer.Selector.ESelectorService.ajax"){}
    }
}
