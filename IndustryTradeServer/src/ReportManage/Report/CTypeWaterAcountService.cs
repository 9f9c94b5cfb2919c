/*
 * Derives from WaterAcountBaseService and adds nothing; Initialize only runs the base setup.
 */
using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using IndustryTradeServer.ReportManage.Report;


namespace IndustryTradeServer.ReportManage.Report
{
    public class CTypeWaterAcountService : WaterAcountBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
