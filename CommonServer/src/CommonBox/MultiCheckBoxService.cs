/*
 * Sets the page title from the "title" parameter, falling back to a fixed list-selection caption.
 */
using Galbenia.Web.Ajax;

namespace CommonServer.CommonBox
{
    public class MultiCheckBoxService:PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["title"] = PageParams.GetValue<string>("title","列表选择");
        }
    }
}
