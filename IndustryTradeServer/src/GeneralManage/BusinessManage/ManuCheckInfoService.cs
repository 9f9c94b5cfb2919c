/*
 * A page service whose Initialize only runs the base PageService setup.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    public class ManuCheckInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
