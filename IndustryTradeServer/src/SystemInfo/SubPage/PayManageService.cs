/*
 * A page service whose initialization only runs the base setup.
 */
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    public class PayManageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
