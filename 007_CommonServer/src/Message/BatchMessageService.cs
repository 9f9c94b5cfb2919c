using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.PaperFramework;
using Galbenia.XiWa.Script;

namespace CommonServer.Message
{
    public class BatchMessageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
