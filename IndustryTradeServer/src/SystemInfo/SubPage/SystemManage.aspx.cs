/*
 * Page service whose Initialize only runs the base setup and adds nothing to the page context.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IndustryTradeServer.SystemInfo.SubPage
{
    public class SystemManageService : Galbenia.Web.Ajax.PageService
    {        
        public override void Initialize() {
            base.Initialize();
        }
    }
}
