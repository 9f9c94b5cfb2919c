/*
 * A page service with no web methods of its own; Initialize only defers to PageService.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace CommonServer.CommonBox
{
    public class ShowMessageBoxService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
