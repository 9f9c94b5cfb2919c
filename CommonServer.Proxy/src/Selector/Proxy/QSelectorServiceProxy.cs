/*
 * Binds BaseSelectorServiceProxy to the QSelectorService .ajax path; every call is inherited.
 */
namespace CommonServer.Selector.Proxy
{
    public class QSelectorServiceProxy : BaseSelectorServiceProxy
    {
        public QSelectorServiceProxy()
            : base("CommonServer/CommonServer.Selector.QSelectorService.ajax")
        { 

        }
    }
}
