/*
 * Page service adding nothing beyond the base PageService initialization.
 */
using Galbenia.Web.Ajax;

namespace CommonServer.CommonBox
{
    public class QueryConditionGroupNameService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
