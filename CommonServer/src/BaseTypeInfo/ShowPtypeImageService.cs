/*
 * Page service whose only behaviour is the base PageService initialization; it sets no context
 * data and exposes no web methods.
 */
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    public class ShowPtypeImageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();            
        }
    }
}
