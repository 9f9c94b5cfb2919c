/*
 * Page service that only runs the base PageService initialization and adds nothing.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;

namespace CommonServer.Bills.Subject
{
    public class MultiSettledService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
