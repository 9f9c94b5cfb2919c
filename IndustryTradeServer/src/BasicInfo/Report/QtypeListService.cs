/*
 * Reuses the base list-page service and only sets the brand caption in Context.
 */
using Galbenia.Web.Ajax;
using CommonServer.Report;

namespace IndustryTradeServer.BasicInfo.Report
{
    public class QtypeListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["baseInfoCaption"] = "品   牌";
        }
    }
}
