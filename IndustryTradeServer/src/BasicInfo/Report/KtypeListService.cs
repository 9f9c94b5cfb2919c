/*
 * A list page service whose only addition to the base list setup is a fixed caption stored in the
 * page context.
 */
using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.Report
{
    public class KtypeListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["baseInfoCaption"] = "仓  库";
        }

    }
}
