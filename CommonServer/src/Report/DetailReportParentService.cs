/*
 * Abstract base for detail report services such as AuditCenterService. Its Initialize only
 * forwards to BaseReportService.
 */
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Report
{
    public abstract class DetailReportParentService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
