/*
 * Page service for the split-count input box; it adds nothing beyond the base PageService
 * initialisation.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.CommonBox
{
    public partial class InputSplitCountService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
