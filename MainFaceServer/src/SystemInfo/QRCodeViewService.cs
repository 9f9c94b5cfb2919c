/*
 * Page service whose initialization only defers to the PageService base.
 */
namespace MainFaceServer.SystemInfo
{
    using Galbenia.Web.Ajax;

    public class QRCodeViewService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
