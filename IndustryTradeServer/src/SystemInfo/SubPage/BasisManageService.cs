/*
 * Page service that only runs the base PageService initialization.
 */
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    public class BasisManageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
