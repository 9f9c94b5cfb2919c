/*
 * Vendor account query page that adds nothing to MtypeAccountQueryParentService; its Initialize
 * only calls the base.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.Report;
namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
 public class MtypeVendorAccountQueryService :MtypeAccountQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
