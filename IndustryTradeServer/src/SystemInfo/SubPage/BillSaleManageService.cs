/*
 * A page service with no web methods; its Initialize only runs the base PageService setup.
 */
using CommonServer;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    public class BillSaleManageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
