/*
 * Page service for this page that only runs the base initialization and adds no web methods.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class BarcodeAskService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
