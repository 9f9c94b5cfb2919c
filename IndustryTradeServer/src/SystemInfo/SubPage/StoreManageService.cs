using Galbenia.Web.Ajax;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    /// <summary>
    /// Page service of the StoreManage navigation page: it only opens; its buttons open functions on the client.
    /// </summary>
    public class StoreManageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
