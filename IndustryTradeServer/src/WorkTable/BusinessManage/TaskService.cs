/*
 * Page service that adds nothing to PageService's initialisation.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace IndustryTradeServer.WorkTable.BusinessManage
{
    public class TaskService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
