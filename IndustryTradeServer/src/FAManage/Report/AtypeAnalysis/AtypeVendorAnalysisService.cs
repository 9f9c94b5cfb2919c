/*
 * Vendor analysis page service that adds nothing to its base analysis class; Initialize only runs
 * the base initialization.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis
{
    public class AtypeVendorAnalysisService : AtypeAnalysisParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
