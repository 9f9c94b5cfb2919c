/*
 * Page service for this page that only runs the base initialization and adds no web methods or
 * page data.
 */
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary;

namespace IndustryTradeServer.WorkTable.BusinessManage

{
    public class ApplyService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }                      
    }
}
