/*
 * A page service with no methods of its own; its setup only runs the base PageService
 * initialization.
 */
namespace IndustryTradeServer.FAManage.Report
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;

    public class DlanModSonColService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
