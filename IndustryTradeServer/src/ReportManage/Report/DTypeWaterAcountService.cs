/*
 * Water-account report service whose behavior comes entirely from WaterAcountBaseService.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.ReportManage.Report
{
    public class DTypeWaterAcountService : WaterAcountBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
