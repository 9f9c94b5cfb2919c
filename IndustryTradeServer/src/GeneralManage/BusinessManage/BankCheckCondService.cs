/*
 * Plain page service whose Initialize only forwards to PageService; it adds no web methods.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    public class BankCheckCondService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

    }
}
