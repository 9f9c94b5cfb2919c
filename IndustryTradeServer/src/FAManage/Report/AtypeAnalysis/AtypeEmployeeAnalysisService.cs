/*
 * Employee analysis page with no behavior of its own; everything comes from the analysis base.
 */
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis
{
    public class AtypeEmployeeAnalysisService : AtypeAnalysisParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
