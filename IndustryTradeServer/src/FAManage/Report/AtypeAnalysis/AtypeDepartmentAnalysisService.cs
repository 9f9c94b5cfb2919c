/*
 * Department analysis page with no behavior of its own; everything comes from the analysis base
 * service.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.Report.AtypeAnalysis
{
    public class AtypeDepartmentAnalysisService : AtypeAnalysisParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
