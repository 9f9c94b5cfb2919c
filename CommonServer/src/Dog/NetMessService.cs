/*
 * Page service that adds no Context entries or web methods of its own beyond the base
 * initialization.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace CommonServer.Dog
{
    public class NetMessService: PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
