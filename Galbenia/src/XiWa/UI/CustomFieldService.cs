/*
 * Page service whose one web method returns the number configuration by delegating to a new
 * UserColumnEditService.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace Galbenia.XiWa.UI
{
    public class CustomFieldService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        [WebMethod]
        public IHashObject GetNumberConfig()
        {
            UserColumnEditService intService = new UserColumnEditService();
            return intService.GetNumberConfig();
        }
    }
}
