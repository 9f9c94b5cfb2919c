/*
 * Page service whose initialization only runs the base PageService setup and adds nothing of its
 * own.
 */
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;

namespace Galbenia.Web.UI
{
    public class DateCaptionInputService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
