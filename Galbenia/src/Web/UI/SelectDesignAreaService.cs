/*
 * Page service whose only behavior is the base class initialization.
 */
namespace Galbenia.Web.UI
{
    public class SelectDesignAreaService : Galbenia.Web.Ajax.PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
