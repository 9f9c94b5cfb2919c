using Galbenia.Web.Ajax;
using Galbenia.Web.Ajax.Design;

namespace Galbenia.XiWa.UI
{
    public class InterfaceConfigWayEditService : PageService
    {
        // 方法
        public override void Initialize()
        {

            // Adds nothing to the base setup.
            base.Initialize();
        }
    }
}
