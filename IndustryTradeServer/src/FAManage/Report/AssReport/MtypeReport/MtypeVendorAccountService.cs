/*
 * Adds nothing to MtypeAccountParentService; Initialize only forwards to the base, so all
 * behaviour is inherited.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeVendorAccountService : MtypeAccountParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

   }
}
