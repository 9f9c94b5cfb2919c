/*
 * Page service that only runs the base PageService initialization and defines no web methods of
 * its own.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    public class SubReportService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }  
}
