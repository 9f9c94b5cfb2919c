/*
 * Abstract layer over BaseReportService whose Initialize only forwards to the base, so derived
 * services get the base behaviour unchanged.
 */
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;

namespace IndustryTradeServer.FAManage.Report
{
    public abstract class FinancialReportParentService : BaseReportService
    {
        public override void Initialize()
        {
            // 父类方法
            base.Initialize();
        }
    }
}
