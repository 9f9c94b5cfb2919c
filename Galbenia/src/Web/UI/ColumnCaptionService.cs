/*
 * A page service whose initialization only runs the base PageService setup and adds no behavior of
 * its own.
 */
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script.Internal;

namespace Galbenia.Web.UI
{
    public class ColumnCaptionService : PageService
    {  
        public override void Initialize()
        {
            base.Initialize();
        }         
    }
}
