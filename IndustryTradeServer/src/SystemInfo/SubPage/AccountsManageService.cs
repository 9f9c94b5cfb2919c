/*
 * Page service for this page that only runs the base initialization and defines nothing else.
 */
using Galbenia.Web;
using Galbenia.Web.Ajax;
using ServerCommonLibrary;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    public class AccountsManageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }        
    }
}
