/*
 * Like the Q selector, but aimed at the RSelectorService .ajax path.
 */
namespace CommonServer.Selector.Proxy
{
    public class RSelectorServiceProxy : BaseSelectorServiceProxy
    {
        public RSelectorServiceProxy()
            : base("CommonServer/CommonServer.Selector.RSelectorService.ajax")
        { 

        }
    }
}
