/*
 * A page service that adds nothing beyond its base class.
 */
using Galbenia.Web.Ajax;

namespace Galbenia.XiWa.UI
{
    public class InterfaceConfigWayEditService : PageService
    {
        // 方法
        public override void Initialize()
        {

            base.Initialize();
        }
    }
}
