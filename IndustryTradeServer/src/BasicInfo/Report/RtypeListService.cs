/*
 * List report service for the Rtype base list that sets the page caption to 地  区 after base
 * initialization.
 */
namespace IndustryTradeServer.BasicInfo.Report
{
    using Galbenia.XiWa;
    using CommonServer.Report;

    public class RtypeListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["baseInfoCaption"] = "地  区";
        }
    }
}
