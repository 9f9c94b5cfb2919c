/*
 * UpdateAttachmentCommentService adds no setup of its own; its Initialize only runs the base page
 * service initialization.
 */
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.XiWa.Script.Internal;

namespace Galbenia.XiWa.UI
{
    public class UpdateAttachmentCommentService : Galbenia.Web.Ajax.PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
