/*
 * Backs a subpage whose initialization only sets IsShowGJ to true in the page context.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    public class BillBuyManageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["IsShowGJ"] = true;
        }

    }
}
