/*
 * Page service for the contact page that only runs the base initialization and exposes no web
 * methods.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer;

namespace IndustryTradeServer.WorkTable.BusinessManage
{
    public class ContactService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
