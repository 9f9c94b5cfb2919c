/*
 * Page service for batch messages. It adds no Context entries or web methods beyond the base
 * PageService setup.
 */
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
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
