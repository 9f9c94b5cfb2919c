using Galbenia.Web.Ajax;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    /// <summary>
    /// Page service of the DealingsManage navigation page: it only opens; its buttons open functions on the client.
    /// </summary>
    public class DealingsManageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
