using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.Script.Collections;
using Galbenia.Web.Util;
using Galbenia.Web.UserManager;
using Galbenia.Web.UserManager.Util;

namespace CommonServer.CommonBox
{
    /// <summary>
    /// Message box page with no server logic of its own.
    /// </summary>
    public class ShowMessageBoxService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
