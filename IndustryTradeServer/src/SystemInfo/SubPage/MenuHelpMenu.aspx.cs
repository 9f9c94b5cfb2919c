/*
 * Declares a page service that adds nothing to base initialization and exposes no web methods.
 */
using Galbenia.Web.Script;
using Galbenia.Web;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    public class TopManageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
