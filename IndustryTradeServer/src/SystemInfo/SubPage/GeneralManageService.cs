/*
 * Page service that only runs the base PageService initialization and adds no web methods of its
 * own.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System.Web;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    public class GeneralManageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        
    }
}
