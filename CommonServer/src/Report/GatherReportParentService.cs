/*
 * Abstract base for gather reports that adds nothing of its own; Initialize only defers to
 * BaseReportService.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using Newtonsoft.Json;

namespace CommonServer.Report
{
    public abstract class GatherReportParentService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();              
        }
    }
}
