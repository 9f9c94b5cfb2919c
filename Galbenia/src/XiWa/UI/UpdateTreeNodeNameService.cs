/*
 * UpdateTreeNodeNameService adds no setup of its own; Initialize only runs the base page service
 * initialization.
 */
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace Galbenia.XiWa.UI
{
    public class UpdateTreeNodeNameService : Galbenia.Web.Ajax.PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
