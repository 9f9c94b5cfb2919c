/*
 * A page service whose initialization only runs the base PageService setup.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;

namespace Galbenia.XiWa.UI
{
    public class MainMenuConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
