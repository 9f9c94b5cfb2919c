/*
 * Binds the CertInfoService .ajax path; any calls come from PageServiceProxy.
 */
using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Dog.Proxy
{
    public class CertInfoServiceProxy : PageServiceProxy
    {
        public CertInfoServiceProxy()
            : base("CommonServer/CommonServer.Dog.CertInfoService.ajax")
        { 
            
        }
    }
}
